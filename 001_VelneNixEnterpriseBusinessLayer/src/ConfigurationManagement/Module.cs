using System;
using System.Xml;
using System.Xml.Serialization;

namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
	/// <summary>
	/// A module of the application and whether it is visible.
	/// </summary>
	[Serializable]
	[XmlType("Module")]
	public class Module
	{
		#region Private Fields

		/// <summary>
		/// Starts empty, so a module read from XML without a Name attribute has an empty name, not
		/// null.
		/// </summary>
		private string name = string.Empty;
		/// <summary>
		/// A module whose XML lacks the Visible attribute stays hidden.
		/// </summary>
		private bool visible = false;

		#endregion
		#region Public Properties

		/// <summary>
		/// Gets and sets the name of the module.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Gets and sets whether the module is visible or not.
		/// </summary>
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}

		#endregion
	}
}
