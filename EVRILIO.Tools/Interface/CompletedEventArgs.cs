using System;
using System.ComponentModel;

namespace EVRILIO.Tools.Interface
{
    /// <summary>The event data of an asynchronous CheckSettlement call.</summary>
    public class CheckSettlementCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckSettlementCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous GetMemberInfo_DC call.</summary>
    public class GetMemberInfo_DCCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetMemberInfo_DCCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous GetMemberPointDetail call.</summary>
    public class GetMemberPointDetailCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetMemberPointDetailCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous GetMemberPointInfo_DC call.</summary>
    public class GetMemberPointInfo_DCCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetMemberPointInfo_DCCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous Get_CardDegree call.</summary>
    public class Get_CardDegreeCompletedEventArgs : AsyncCompletedEventArgs
    {
        public Get_CardDegreeCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous Get_Point_DC call.</summary>
    public class Get_Point_DCCompletedEventArgs : AsyncCompletedEventArgs
    {
        public Get_Point_DCCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous Set_Point_DC call.</summary>
    public class Set_Point_DCCompletedEventArgs : AsyncCompletedEventArgs
    {
        public Set_Point_DCCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous Set_Point_Detail_DC call.</summary>
    public class Set_Point_Detail_DCCompletedEventArgs : AsyncCompletedEventArgs
    {
        public Set_Point_Detail_DCCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}

namespace EVRILIO.Tools.DServiceForDMS
{
    /// <summary>The event data of an asynchronous HelloWorld call.</summary>
    public class HelloWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        public HelloWorldCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    /// <summary>The event data of an asynchronous DoSendVehinfoAndCustomer call.</summary>
    public class DoSendVehinfoAndCustomerCompletedEventArgs : AsyncCompletedEventArgs
    {
        public DoSendVehinfoAndCustomerCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
