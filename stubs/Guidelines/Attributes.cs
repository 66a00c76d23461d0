// Stands in for the maker's Guidelines attribute library (markers only).
using System;

namespace Guidelines
{
	/// <summary>Marks a model class.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
	public sealed class ModelAttribute : Attribute
	{
	}

	/// <summary>Marks a view.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public sealed class ViewAttribute : Attribute
	{
	}

	/// <summary>Marks a binding between a model and its view.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ViewBindingAttribute : Attribute
	{
	}

	/// <summary>Marks a controller.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ControllerAttribute : Attribute
	{
	}

	/// <summary>Marks a class holding rules.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RuleSetAttribute : Attribute
	{
	}

	/// <summary>Marks a class persisted as XML.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class XmlDataAttribute : Attribute
	{
	}
}
