/*
 * Implements IComment as a plain set of auto-properties: the comment's body and original body, its
 * source, CC addresses, date, author details and visibility flag, plus the identifiers of the
 * issue and client it belongs to.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    public class SimpleComment : IComment
    {
        #region IComment Members

        public string Body { get; set; }
        public string OriginalBody { get; set; }
        public Entities.SupportEntities.SupportIssueSource Source { get; set; }
        /// <summary>
        /// Starts null, because the class never creates a list.
        /// </summary>
        public List<string> CCAddresses { get; set; }
        public DateTime CommentDate { get; set; }
        public int Id { get; set; }
        public int UserId { get; set; }
        public bool ForTechsOnly { get; set; }
        public int IssueId { get; set; }
        public string Username { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }

        public Guid ClientGid { get; set; }

        public Guid ClientApplicationGid { get; set; }

        #endregion
    }
}
