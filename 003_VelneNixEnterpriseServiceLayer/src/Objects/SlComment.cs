/*
 * Wraps a business-layer Comment so service-layer callers read and write its fields through
 * properties that forward straight to Target, holding no state of their own. A wrapper is obtained
 * by id, by Guid, by a filter with arguments, or by implicit conversion from an existing Comment,
 * and the reverse conversion hands back the wrapped Comment. Recipients are gathered into
 * Target.ToSubscribers, which is created on first use. Create then hands the work to the business
 * object and converts its result into the local ValidationResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon.Helpers;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlComment : SlObject<Comment>, ISinglePrimaryKeyEntity
    {
        public int Id
        {
            get { return Target.Id; }
        }

        public int EntityId
        {
            get { return Target.EntityId; }
            set { Target.EntityId = value; }
        }

        public int EntityType
        {
            get { return Target.EntityType; }
            set { Target.EntityType = value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public DateTime CommentDate
        {
            get { return Target.CommentDate; }
            set { Target.CommentDate = value; }
        }

        /// <summary>
        /// Data annotations make Value required and cap it at 300 characters; AllowHtml lets MVC
        /// model binding accept HTML markup here without request validation rejecting it.
        /// </summary>
        [Required]
        [StringLength(300)]
        [AllowHtml]
        public string Value
        {
            get { return Target.Value; }
            set { Target.Value = value; }
        }

        /// <summary>
        /// Read-only through this wrapper: there is no setter, so the name is taken only from the
        /// business object.
        /// </summary>
        public string UserFullName
        {
            get { return Target.UserFullName; }
        }

        public string SentTo
        {
            get { return Target.SentTo; }
            set { Target.SentTo = value; }
        }

        public bool TrackInAuditTrail
        {
            get { return Target.TrackInAuditTrail; }
            set { Target.TrackInAuditTrail = value; }
        }

        public string EventMessage
        {
            get { return Target.EventMessage; }
            set { Target.EventMessage = value; }
        }

        public string Link
        {
            get { return Target.Link; }
            set { Target.Link = value; }
        }

        public UserCollection ToSubscribers
        {
            get { return Target.ToSubscribers; }
            set { Target.ToSubscribers = value; }
        }

        public Guid Guid
        {
            get { return Target.Guid; }
        }

        #region Ctors

        public SlComment()
        {

        }

        public SlComment(int id)
            : base(id)
        {

        }

        /// <summary>
        /// Builds the Comment straight from the Guid instead of going through a base constructor.
        /// </summary>
        public SlComment(Guid guid)
        {
            targetEntity = new Comment(guid);
        }

        /// <summary>
        /// The filter is converted to Comment.Filter by numeric value: ByGuid is 0, so it selects
        /// the Comment.Filter member whose value is 0. The args are passed on unchanged.
        /// </summary>
        public SlComment(Filter filter, params object[] args)
        {
            targetEntity = new Comment((Comment.Filter)filter, args);
        }

        /// <summary>
        /// Protected internal, so code outside this assembly wraps an existing Comment through the
        /// implicit conversion below.
        /// </summary>
        protected internal SlComment(Comment comment)
            :base(comment)
        {
            
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates the recipient collection on first use so Add never runs against null; the
        /// subscriber is added as given, with no duplicate or null check here.
        /// </summary>
        public void AddToSubscriberToComment(User subscriber)
        {
            if (Target.ToSubscribers == null)
                Target.ToSubscribers = new UserCollection();
            
            Target.ToSubscribers.Add(subscriber);
        }

        /// <summary>
        /// The collection is created before the call so SlUserCollection.AddUsers always receives a
        /// non-null target; clear is passed through unchanged to that helper.
        /// </summary>
        public void AddToSubscribersToComment(IEnumerable<SlUser> subscribers, bool clear = false)
        {
            if (Target.ToSubscribers == null)
                Target.ToSubscribers = new UserCollection();

           SlUserCollection.AddUsers(Target.ToSubscribers, subscribers, clear);
            
        }

        #endregion

        #region Operators

        /// <summary>
        /// A null wrapper converts to null instead of throwing when Target is read.
        /// </summary>
        public static implicit operator Comment(SlComment slComment)
        {
            return slComment == null ? null : slComment.Target;
        } 

        /// <summary>
        /// Each conversion allocates a new wrapper, so converting the same Comment twice yields two
        /// distinct SlComment instances.
        /// </summary>
        public static implicit operator SlComment(Comment comment)
        {
            return comment == null ? null : new SlComment(comment);
        }

        #endregion

        public enum Filter
        {
            ByGuid,
        }

        /// <summary>
        /// Create converts the business result into this enum by numeric value, so member order
        /// decides which name callers see; for example, a business result with value 2 reads as
        /// Success.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        /// <summary>
        /// The second argument to the business Create is fixed to true, and validation messages
        /// come back unchanged through the out parameter.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            var result = Target.Create(out validationMessages, true);
            
            return (ValidationResult)result;
        }
    }
}
