/*
 * A support ticket: source, current and original body, copied addresses, subject, company, browser
 * agent, operating system and link, user details, client and application guids, category and
 * status ids, and technician name.
 */
using VelneNix.Shared.BusinessLayer.Entities.SupportEntities;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ITicket
    {
        SupportIssueSource Source { get; set; }

        string Body { get; set; }
        string OriginalBody { get; set; }
        List<string> CCAddresses { get; set; }
        string Subject { get; set; }
        string Company { get; set; }
        string BrowserAgent { get; set; }
        string UserName { get; set; }
        string UserFirstName { get; set; }
        string UserLastName { get; set; }
        string Os { get; set; }
        string HRef { get; set; }
        Guid ClientGid { get; set; }
        Guid ClientApplicationGid { get; set; }
        int CategoryId { get; set; }
        int StatusId { get; set; }
        string TechnicianName { get; set; }
    }
}
