namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetMemberPointInfo_DCCompletedEventHandler(object sender, GetMemberPointInfo_DCCompletedEventArgs e);
}
