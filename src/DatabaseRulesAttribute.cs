using System;

namespace CAPS.Modules.Domain
{
    /// <summary>
    /// custom attribute class to define rules associated with a field in the
    /// database.
    /// 
    /// Usage:
    /// [DatabaseRulesAttribute(TruncateTo=20, MaxLength=25)]
    /// 
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]  
	public class DatabaseRulesAttribute : Attribute
	{
		public string FieldFriendlyName;
		/// <summary>
		/// Zero, the default, leaves the field unchanged; otherwise the truncated text ends up
		/// exactly this long.
		/// </summary>
		public int TruncateTo;
		/// <summary>
		/// Only values above zero are checked by CheckFieldLengths.
		/// </summary>
		public int MaxLength;
	}
}
