// Stand-in for the Sirenix.OdinInspector attributes and enums that the scripts use: they only keep
// their arguments, which the host's inspector pass (example/Inspector.cs) reads.
using System;

namespace Sirenix.OdinInspector
{
	public enum InfoMessageType { None, Info, Warning, Error }
	public enum ButtonSizes { Small, Medium, Large }
	/// <summary>
	/// Odin's modes enums have more members than these, so a member after the first does not have
	/// the same value as Odin's.
	/// </summary>
	public enum InlineEditorModes { GUIOnly, LargePreview }
	public enum InlineEditorObjectFieldModes { Boxed, Hidden }

	#region Layout
	public class HideMonoScriptAttribute : Attribute { }
	public class DisplayAsStringAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class BoxGroupAttribute : Attribute
	{
		public string GroupID; public bool ShowLabel, CenterLabel; public float Order;
		public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0) { GroupID = group; ShowLabel = showLabel; CenterLabel = centerLabel; Order = order; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class FoldoutGroupAttribute : Attribute
	{
		public string GroupID;
		public FoldoutGroupAttribute(string group) { GroupID = group; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class VerticalGroupAttribute : Attribute
	{
		public string GroupID; public float PaddingTop, PaddingBottom;
		public VerticalGroupAttribute(string group) { GroupID = group; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class HorizontalGroupAttribute : Attribute
	{
		public string GroupID; public float Width, PaddingRight; public int MarginLeft, MarginRight, Order;
		/// <summary>
		/// Odin gives width, both margins and order defaults of zero, with order a float; this stub
		/// requires all five arguments, so a use naming only the group does not compile.
		/// </summary>
		public HorizontalGroupAttribute(string group, float width, int marginLeft, int marginRight, int order) { GroupID = group; Width = width; MarginLeft = marginLeft; MarginRight = marginRight; Order = order; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class ResponsiveButtonGroupAttribute : Attribute
	{
		public string GroupID;
		public ResponsiveButtonGroupAttribute(string group) { GroupID = group; }
	}

	public class LabelTextAttribute : Attribute
	{
		public string Text;
		public LabelTextAttribute(string text) { Text = text; }
	}

	public class LabelWidthAttribute : Attribute
	{
		public float Width;
		public LabelWidthAttribute(float width) { Width = width; }
	}

	public class GUIColorAttribute : Attribute
	{
		public float R, G, B, A;
		/// <summary>
		/// Odin defaults alpha to 1; this stub requires all four components.
		/// </summary>
		public GUIColorAttribute(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }
	}

	public class InlineEditorAttribute : Attribute
	{
		public InlineEditorModes Mode; public InlineEditorObjectFieldModes ObjectFieldMode;
		public InlineEditorAttribute(InlineEditorModes mode, InlineEditorObjectFieldModes objectFieldMode) { Mode = mode; ObjectFieldMode = objectFieldMode; }
	}

	public class TableListAttribute : Attribute
	{
		public bool DrawScrollView, ShowIndexLabels;
	}

	public class TableColumnWidthAttribute : Attribute
	{
		public int Width; public bool Resizable;
		public TableColumnWidthAttribute(int width, bool resizable) { Width = width; Resizable = resizable; }
	}

	public class ListDrawerSettingsAttribute : Attribute
	{
		public bool Expanded, ShowIndexLabels, DraggableItems, ShowPaging; public int NumberOfItemsPerPage;
	}

	public class MultiLinePropertyAttribute : Attribute
	{
		public int Lines;
		public MultiLinePropertyAttribute(int lines = 5) { Lines = lines; }
	}

	public class InfoBoxAttribute : Attribute
	{
		public string Message, VisibleIf; public InfoMessageType InfoMessageType;
		/// <summary>
		/// Odin defaults the message type to Info and the visible-if member to null; here both must
		/// be given.
		/// </summary>
		public InfoBoxAttribute(string message, InfoMessageType infoMessageType, string visibleIf) { Message = message; InfoMessageType = infoMessageType; VisibleIf = visibleIf; }
	}
	#endregion

	#region Conditions
	public class ShowIfAttribute : Attribute
	{
		public string MemberName; public bool Animate;
		public ShowIfAttribute(string memberName, bool animate = true) { MemberName = memberName; Animate = animate; }
	}

	public class HideIfAttribute : Attribute
	{
		public string MemberName; public bool Animate;
		public HideIfAttribute(string memberName, bool animate = true) { MemberName = memberName; Animate = animate; }
	}

	public class EnableIfAttribute : Attribute
	{
		public string MemberName;
		public EnableIfAttribute(string memberName) { MemberName = memberName; }
	}

	public class DisableIfAttribute : Attribute
	{
		public string MemberName;
		public DisableIfAttribute(string memberName) { MemberName = memberName; }
	}
	#endregion

	#region Callbacks
	public class ValidateInputAttribute : Attribute
	{
		public string Condition, DefaultMessage; public InfoMessageType MessageType;
		public ValidateInputAttribute(string condition, string defaultMessage, InfoMessageType messageType) { Condition = condition; DefaultMessage = defaultMessage; MessageType = messageType; }
	}

	public class OnValueChangedAttribute : Attribute
	{
		public string MethodName;
		public OnValueChangedAttribute(string methodName) { MethodName = methodName; }
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field)]
	public class OnInspectorGUIAttribute : Attribute
	{
		public string MethodName;
		public OnInspectorGUIAttribute(string methodName = null) { MethodName = methodName; }
	}

	public class ButtonAttribute : Attribute
	{
		public string Name; public ButtonSizes ButtonSize;
		public ButtonAttribute(ButtonSizes size) { ButtonSize = size; }
		public ButtonAttribute(string name, ButtonSizes size) { Name = name; ButtonSize = size; }
	}
	#endregion
}
