using Apex.Serialization;
using UnityEngine;

namespace Apex.Common
{
	/// <summary>
	/// Mess with Reflection on certain platforms that don't support it well (such as AOT compile)
	/// so cant use enum.HasFlag()
	/// </summary>
	[EntityAttributesEnum]
	public enum DefaultEntityAttributesEnum
	{
        /// <summary>
        /// None must stay zero so that an empty mask matches it.
        /// </summary>
        None = 0,
	}

	public interface IHaveAttributes
	{
		AttributeMask attributes { get; }
	}
}
