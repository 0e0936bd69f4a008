using System;

namespace CryptoObfuscatorHelper
{
	// ReSharper disable InconsistentNaming
	// ReSharper disable UnusedMember.Global

	/// <summary>
	/// Defines the obfuscation rule - either enforcing or preventing of obfuscation.
	/// </summary>
	internal enum RuleType
	{
		/// <summary>
		/// Suppresses obfuscation for the specified symbol or a group of symbols in the assembly.
		/// </summary>
		DoNotObfuscate,

		/// <summary>
		/// Enforces obfuscation in the specified assembly. Useful when you need to obfuscate a resource file with -remapping option.
		/// </summary>
		Obfuscate
	}

	/// <summary>
	/// Defines the visibility level of the symbol - Public, Private, Project-specific, etc.
	/// </summary>
	[Flags]
	internal enum RuleVisibility
	{
		/// <summary>
		/// Bit flags that can be combined. All is 1+2+4+8+16 = 31, so a new member must also update
		/// All.
		/// </summary>
		None = 0,
		Public = 1,
		Private = 2,
		Protected = 4,
		Internal = 8,
		ProtectedInternal = 16,
		All = 31
	}

	/// <summary>
	/// Defines the assembly section where the rule will apply.
	/// </summary>
	[Flags]
	internal enum RuleTarget
	{
		/// <summary>
		/// All is 1+2+4+8+16+32 = 63, and it must grow when a target is added.
		/// </summary>
		None = 0,
		Classes = 1,
		Fields = 2,
		Properties = 4,
		Methods = 8,
		Events = 16,
		Resources = 32,
		All = 63
	}

	/// <summary>
	/// Defines the symbol client to which the additional pattern will be applied.
	/// </summary>
	[Flags]
	internal enum AdditionalPatternAppliesTo
	{
		/// <summary>
		/// A symbol matches the pattern if it is a type derived from an enclosing type.
		/// </summary>
		BaseClassOfEnclosingType,

		/// <summary>
		/// A symbol matches the pattern if it is of the same type as the pattern check.
		/// For instance, if the test matches types, the symbols must be types.
		/// </summary>
		SymbolType,

		/// <summary>
		/// A symbol matches the pattern if it has a wildcard type match (*) and one of the base class in its parent chain.
		/// </summary>
		EnclosingType,

		/// <summary>
		/// A symbol matches the pattern if it is marked with the attribute (the checked symbol is a type).
		/// </summary>
		SymbolAttribute,

		/// <summary>
		/// A symbol matches the pattern if it has its enclosing type marked with the attribute.
		/// </summary>
		EnclosingTypeAttribute,

		/// <summary>
		/// A symbol matches the pattern if it is in the specified assembly (the checked symbol is assembly).
		/// </summary>
		SymbolAssembly,

		/// <summary>
		/// A symbol matches the pattern if it is in the assembly marked with the attribute (the checked symbol is an assembly).
		/// </summary>
		SymbolAssemblyAttribute
	}
	// ReSharper restore UnusedMember.Global
	// ReSharper restore InconsistentNaming
}
