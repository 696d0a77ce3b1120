namespace EVRILIO.Tools.Interface {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void CheckSettlementCompletedEventHandler(object sender, CheckSettlementCompletedEventArgs e);
}
