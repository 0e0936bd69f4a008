using System;

namespace CryptoObfuscatorHelper
{
	/// <summary>
	/// The class carries its own attribute, so its defaults apply to itself.
	/// </summary>
	[Obfuscation]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	public class ObfuscationAttribute : Attribute
	{
		/// <summary>
		/// A bare attribute keeps these defaults: excluded, applied to members, stripped
		/// afterwards, feature "default".
		/// </summary>
		private bool _applyToMembers = true;
		private bool _exclude = true;
		private string _feature = "default";
		private bool _strip = true;

		public bool Exclude
		{
			get { return _exclude; }
			set { _exclude = value; }
		}

		public string Feature
		{
			get { return _feature; }
			set { _feature = value; }
		}

		public bool ApplyToMembers
		{
			get { return _applyToMembers; }
			set { _applyToMembers = value; }
		}

		public bool StripAfterObfuscation
		{
			get { return _strip; }
			set { _strip = value; }
		}
	}
}
