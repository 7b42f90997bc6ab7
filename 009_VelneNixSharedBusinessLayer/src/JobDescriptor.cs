/*
 * Pairs a job type with whether a person or the engine started it.
 */
using System;

namespace VelneNix.Shared.BusinessLayer
{
    public class JobDescriptor
    {
        public JobType Type { get; set; }
        public SourceType Source { get; set; }
        
        public JobDescriptor()
        {

        }

        public enum JobType
        {
            Renew = 0,
            NotifyDue15 = 1,
            NotifyDue30 = 2,
            ReceiveTickets = 3,
            RetrieveStatistics = 4,
            ReceiveSales = 5,
            AutomatedTicketClosing=6
        }

        public enum SourceType
        {
            /// <summary>
            /// Manual is 0 and Engine is 1, so a new descriptor defaults to Manual with the type
            /// Renew.
            /// </summary>
            Manual,
            Engine
        }

    }
}
