namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetMemberInfo_DCCompletedEventHandler(object sender, GetMemberInfo_DCCompletedEventArgs e);
}
