namespace evranex.com.magic.enums
{
    /// <summary>
    /// What a binding made by CommonUtil.GetBinding sets. The two-way kinds write the control's value back to the
    /// source, OneTime binds once, BindsTwoWayByDefault takes the target property's own default, and every other kind
    /// follows the source one way.
    /// </summary>
    public enum PropertyType
    {
        Control,
        AutomationProperty,
        Binding,
        BindsTwoWayByDefault,
        CONSTANT,
        ChangeEvent,
        ClassProperty,
        Converter,
        DYNAMIC,
        Direct,
        Focusable,
        IsEnabled,
        NotifyAndOneWay,
        OneTime,
        OneWay,
        PublicProperty,
        Settable,
        SyncInitViewModel,
        Text,
        TwoWay,
        UIValueOneWay,
        UIValueTwoWay,
        ValueProperty,
        Visibility,
        field,
        property
    }
}
