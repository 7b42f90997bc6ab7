using System;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    /// <summary>
    /// A plain data carrier; the password is held as plain text in memory.
    /// </summary>
    public class SimpleEmailServer : IEmailServer
    {
        #region Private Fields (6) 

        private string username;
        /// <summary>
        /// A null value means no client is attached.
        /// </summary>
        private Nullable<Guid> clientGid;
        private bool useSSL;
        /// <summary>
        /// Defaults to 0 and is not checked against valid port numbers here.
        /// </summary>
        private int port;
        private string host;
        private string password;

        #endregion Private Fields 

        #region Public Properties (6) 

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>The host.</value>
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use SSL].
        /// </summary>
        /// <value><c>true</c> if [use SSL]; otherwise, <c>false</c>.</value>
        public bool UseSSL
        {
            get { return useSSL; }
            set { useSSL = value; }
        }

        public Nullable<Guid> ClientGid
        {
            get { return clientGid; }
            set { clientGid = value; }
        }

        #endregion Public Properties 
    }
}
