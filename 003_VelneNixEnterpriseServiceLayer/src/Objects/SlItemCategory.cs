using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>
	/// Unlike the permission links, this derives from SlObject rather than SlAuditBase.
	/// </summary>
	public class SlItemCategory : SlObject<ItemCategory>,
		ISinglePrimaryKeyEntity
	{
		/// <summary>
		/// Id is read-only and comes from Target.
		/// </summary>
		public int Id => Target.Id;

		public int ItemId
		{
			get => Target.ItemId;
			set => Target.ItemId = value;
		}

		/// <summary>
		/// CategoryId holds only the key; this wrapper exposes no Category object to keep in step.
		/// </summary>
		public int CategoryId
		{
			get => Target.CategoryId;
			set => Target.CategoryId = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlItemCategory"/> class.
		/// </summary>
		public SlItemCategory()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlItemCategory"/> class.
		/// </summary>
		/// <param name="id">The custom object Id.</param>
		public SlItemCategory(int id)
			: base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlItemCategory"/> class.
		/// With custom <see cref="ItemCategory"/> object.
		/// </summary>
		/// <param name="itemCategory">A custom <see cref="ItemCategory"/> object.</param>
		protected internal SlItemCategory(ItemCategory itemCategory)
			: base(itemCategory)
		{
		}

		/// <summary>
		/// Cast operator <see cref="SlItemCategory"/> -> <see cref="ItemCategory"/>.
		/// </summary>
		/// <param name="slObject"><see cref="SlItemCategory"/> to be converted.</param>
		public static implicit operator ItemCategory(SlItemCategory slObject)
		{
			return slObject?.Target;
		}

		/// <summary>
		/// Cast operator <see cref="ItemCategory"/> -> <see cref="SlItemCategory"/>.
		/// </summary>
		/// <param name="blObject"><see cref="ItemCategory"/> to be converted.</param>
		public static implicit operator SlItemCategory(ItemCategory blObject)
		{
			// Null stays null, and each call builds a new wrapper around the business object.
			return blObject == null ? null : new SlItemCategory(blObject);
		}
	}
}
