namespace EVRILIO.Tools.DServiceForDMS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void DoSendVehinfoAndCustomerCompletedEventHandler(object sender, DoSendVehinfoAndCustomerCompletedEventArgs e);
}
