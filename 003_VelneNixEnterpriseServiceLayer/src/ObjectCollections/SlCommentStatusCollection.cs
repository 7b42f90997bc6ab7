/*
 * Exposes comment statuses through the same pattern: each call creates a new business-layer
 * collection, copies sort and paging from the descriptor, loads, and returns service-layer objects
 * or a DataTable. Row count, and for paging and table calls the page number, are written back to
 * the descriptor.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Declared as a plain class, though every member is static, so instances carry no state.
	/// </summary>
	public class SlCommentStatusCollection
	{
		/// <summary>
		/// Cast by number to the business-layer Filter; its only member All has value 0.
		/// </summary>
		public enum Filter
		{
			All
		}
		public static IEnumerable<SlCommentStatus> Load(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.CommentStatusCollection comments=new BusinessLayer.ObjectCollections.CommentStatusCollection();
			SetLoadParameters(descriptor, comments);
			// On failure RowCount becomes 0 and the method returns null instead of an empty list.
			var result = comments.Load();
			descriptor.RowCount=result ? comments.RowCount : 0;
			return result ? FillList(comments) : null;
		}

		public static IEnumerable<SlCommentStatus> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			var comments=new BusinessLayer.ObjectCollections.CommentStatusCollection((BusinessLayer.ObjectCollections.CommentStatusCollection.Filter)filter, args);
			SetLoadParameters(descriptor, comments);
			var result = comments.Load();
			descriptor.RowCount=result ? comments.RowCount : 0;
			return result ? FillList(comments) : null;
		}

		public static IEnumerable<SlCommentStatus> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.CommentStatusCollection comments=new BusinessLayer.ObjectCollections.CommentStatusCollection();
			SetLoadParameters(descriptor, comments);
			// The true argument is passed straight to the business layer; the page reached is then
			// copied into descriptor.PageNumber for the next call.
			var result = comments.NextPage(true);
			descriptor.RowCount=result ? comments.RowCount : 0;
			descriptor.PageNumber=comments.PageNumber;
			return result ? FillList(comments) : null;
		}

		public static IEnumerable<SlCommentStatus> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.CommentStatusCollection comments=new BusinessLayer.ObjectCollections.CommentStatusCollection();
			SetLoadParameters(descriptor, comments);
			var result = comments.PreviousPage(true);
			descriptor.RowCount=result ? comments.RowCount : 0;
			descriptor.PageNumber=comments.PageNumber;
			return result ? FillList(comments) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			BusinessLayer.ObjectCollections.CommentStatusCollection comments=new BusinessLayer.ObjectCollections.CommentStatusCollection();
			SetLoadParameters(descriptor, comments);
			// Loads with the same settings as Load but returns the business collection's own
			// DataTable conversion instead of service-layer objects.
			var result = comments.Load();
			descriptor.RowCount=result ? comments.RowCount : 0;
			descriptor.PageNumber=comments.PageNumber;
			return result ? comments.ConvertToDataTable() : null;
		}

		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.CommentStatusCollection comments)
		{
			comments.OrderBy=descriptor.OrderBy;
			comments.OrderDirection=descriptor.OrderDirection;
			comments.PageNumber=descriptor.PageNumber;
			comments.RowsPerPage=descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlCommentStatus> FillList(BusinessLayer.ObjectCollections.CommentStatusCollection comments)
		{
			List<SlCommentStatus> slComments=new List<SlCommentStatus>();
			// Each item enters the list through an implicit conversion to SlCommentStatus.
			foreach(var comment in comments)
				slComments.Add(comment);
			return slComments;
		}
	}
}
