namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void Set_Point_Detail_DCCompletedEventHandler(object sender, Set_Point_Detail_DCCompletedEventArgs e);
}
