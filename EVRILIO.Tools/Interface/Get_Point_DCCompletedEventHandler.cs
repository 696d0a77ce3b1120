namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void Get_Point_DCCompletedEventHandler(object sender, Get_Point_DCCompletedEventArgs e);
}
