/*
 * Mail server connection details: credentials, host, port, an SSL switch and an optional client
 * guid.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IEmailServer
    {
        string Username { get; set; }
        string Password { get; set; }
        string Host { get; set; }
        int Port { get; set; }
        bool UseSSL { get; set; }
        Guid? ClientGid { get; set; }
    }
}
