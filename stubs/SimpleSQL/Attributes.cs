// Stands in for SimpleSQL's (sqlite-net) column attributes; SimpleSQLManager.CreateTable reads them.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute {}

	[AttributeUsage(AttributeTargets.Property)]
	public class NotNullAttribute : Attribute {}

	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultAttribute : Attribute
	{
		public object Value;
		public DefaultAttribute(object value) { Value = value; }
	}
}
