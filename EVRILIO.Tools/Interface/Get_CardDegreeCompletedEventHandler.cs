namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void Get_CardDegreeCompletedEventHandler(object sender, Get_CardDegreeCompletedEventArgs e);
}
