/*
 * A comment on an issue: current and original body, copied addresses, source, date, author
 * details, client and application guids, and a ForTechsOnly flag.
 */
using VelneNix.Shared.BusinessLayer.Entities.SupportEntities;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IComment
    {
        string Body { get; set; }
        string OriginalBody { get; set; }
        List<string> CCAddresses { get; set; }
        SupportIssueSource Source { get; set; }
        DateTime CommentDate { get; set; }
        int Id { get; set; }
        int UserId { get; set; }

        bool ForTechsOnly { get; set; }
        int IssueId { get; set; }
        string Username { get; set; }
        string UserFirstName { get; set; }
        string UserLastName { get; set; }
        Guid ClientGid { get; set; }
        Guid ClientApplicationGid { get; set; }
    }
}
