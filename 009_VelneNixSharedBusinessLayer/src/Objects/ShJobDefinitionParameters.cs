namespace VelneNix.Shared.BusinessLayer.Objects
{
	#region Usings

	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.Entities.Base;
	using VelneNix.Shared.BusinessLayer.Interfaces;

	#endregion

	/// <summary>
	/// Represents a job definition parameter.
	/// </summary>
	[Table("shared.JobDefinitionParameters")]
	public class ShJobDefinitionParameters : PersistentEntity, IJobDefinitionParameters
	{
		#region Fields

		/// <summary>
		/// The identifier.
		/// </summary>
		[Key]
		[Column("Id")]
		private int id;

		/// <summary>
		/// The name.
		/// </summary>
		[Column("Name")]
		private string name;

		/// <summary>
		/// The type.
		/// </summary>
		[Column("Type")]
		private string type;

		/// <summary>
		/// The value.
		/// </summary>
		[Column("Value")]
		private string val;

		/// <summary>
		/// The IsRef.
		/// </summary>
		[Column("IsRef")]
		private bool isRef;

		/// <summary>
		/// The IsOut.
		/// </summary>
		[Column("IsOut")]
		private bool isOut;

		/// <summary>
		/// The Job identifier.
		/// </summary>
		[Column("JobDefinitionId")]
		private int jobDefinitionId;

		/// <summary>
		/// The Job definition.
		/// </summary>
		private IJobDefinition jobDefinition;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int Id
		{
			// Read-only. Zero marks an unsaved parameter, and ShJobDefinition.Update inserts
			// exactly the items whose Id is 0.
			get { return this.id; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The parameter type.</value>
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the parameter is passed by reference.
		/// </summary>
		/// <value><c>true</c> if the parameter is passed by reference; otherwise, <c>false</c>.</value>
		public bool IsRef
		{
			get { return this.isRef; }
			set { this.isRef = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the parameter is an output parameter.
		/// </summary>
		/// <value><c>true</c> if the parameter is an output parameter; otherwise, <c>false</c>.</value>
		public bool IsOut
		{
			get { return this.isOut; }
			set { this.isOut = value; }
		}

		/// <summary>
		/// Gets or sets the job definition identifier.
		/// </summary>
		/// <value>The job definition identifier.</value>
		public int JobDefinitionId
		{
			get { return this.jobDefinitionId; }
			// ShJobDefinition.Create and Update overwrite this with the owning definition's Id
			// before each save.
			set { this.jobDefinitionId = value; }
		}

		/// <summary>
		/// Gets or sets the job definition.
		/// </summary>
		/// <value>The job definition.</value>
		public IJobDefinition JobDefinition
		{
			get
			{
				// Not loaded from JobDefinitionId; it stays null unless assigned and can disagree
				// with JobDefinitionId.
				return this.jobDefinition;
			}

			set
			{
				this.jobDefinition = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ShJobDefinitionParameters"/> class.
		/// </summary>
		public ShJobDefinitionParameters()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShJobDefinitionParameters"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public ShJobDefinitionParameters(int id)
			: this()
		{
			this.id = id;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Example: Name "count", Type "int", Value "5", not ref, not out gives "[ref=False,
			// out=False] int count = 5".
			return string.Format("[ref={3}, out={4}] {1} {0} = {2}", this.Name, this.Type, this.Value, this.IsRef, this.IsOut);
		}

		/// <summary>
		/// Compares job definition parameters by their identifier.
		/// </summary>
		public class PrimaryEqualityComparer : IEqualityComparer<IJobDefinitionParameters>
		{
			/// <summary>
			/// Determines whether the specified objects are equal.
			/// </summary>
			/// <param name="x">The first object to compare.</param>
			/// <param name="y">The second object to compare.</param>
			/// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
			public bool Equals(IJobDefinitionParameters x, IJobDefinitionParameters y)
			{
				// Equality is by Id only, so every unsaved parameter (Id 0) equals every other.
				// Both arguments must be non-null.
				return x.Id == y.Id;
			}

			/// <summary>
			/// Serves as a hash function for a particular type.
			/// </summary>
			/// <param name="obj">The instance for which to retrieve the hash code.</param>
			/// <returns>A hash code for the given instance.</returns>
			public int GetHashCode(IJobDefinitionParameters obj)
			{
				// Hash follows Id so that it stays consistent with Equals in Except and Intersect.
				return obj.Id.GetHashCode();
			}
		}

		#endregion
	}
}
