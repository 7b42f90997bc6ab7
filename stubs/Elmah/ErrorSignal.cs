// Stand-in for ELMAH's ErrorSignal (NuGet does not serve ELMAH): only the members that
// VelneNix.Shared.WebCommon's ElmahLogger calls. A raised exception is written to the trace
// listeners and handed to the Raised event's handlers.
using System;
using System.Diagnostics;
using System.Web;

namespace Elmah
{
    public sealed class ErrorSignal
    {
        private static readonly ErrorSignal signal = new ErrorSignal();

        public event EventHandler<Exception> Raised;

        /// <summary>
        /// Like ELMAH, this needs a current request.
        /// </summary>
        public static ErrorSignal FromCurrentContext()
        {
            if (HttpContext.Current == null)
                throw new ArgumentNullException("context");
            return signal;
        }

        public void Raise(Exception e)
        {
            if (e == null)
                throw new ArgumentNullException(nameof(e));

            Trace.TraceError(e.ToString());
            Raised?.Invoke(this, e);
        }
    }
}
