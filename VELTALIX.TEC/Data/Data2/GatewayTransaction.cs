using System.Data;
using System.Data.Common;

namespace VELTALIX.TEC.Data.Data2
{
    /// <summary>
    /// A transaction that Gateway.BeginTransaction opened on its own connection: committing,
    /// rolling back or disposing it also closes that connection.
    /// </summary>
    internal class GatewayTransaction : DbTransaction
    {
        internal readonly DbTransaction Inner;
        private readonly DbConnection connection;

        internal GatewayTransaction(DbTransaction inner)
        {
            Inner = inner;
            connection = inner.Connection;
        }

        public override IsolationLevel IsolationLevel
        {
            get { return Inner.IsolationLevel; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
        }

        public override void Commit()
        {
            try
            {
                Inner.Commit();
            }
            finally
            {
                Close();
            }
        }

        public override void Rollback()
        {
            try
            {
                Inner.Rollback();
            }
            finally
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        private void Close()
        {
            Inner.Dispose();
            connection.Dispose();
        }
    }
}
