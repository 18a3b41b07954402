/*
 * Metadata attributes that describe entities and business-rule fields for data management:
 * display name, length or value range, nullability, field group, safe level and options. Nothing
 * reads them back; they document the data beside the code.
 */
using System;

namespace Braletro.Common
{
    /// <summary>Display name of a data class.</summary>
    public class SYS_DATACLASS : Attribute
    {
        public SYS_DATACLASS(string DisplayName) { }
    }

    /// <summary>Display name and length/value range, or type and "value:text" options, of a field.</summary>
    public class SYS_DATAFIELD : Attribute
    {
        public SYS_DATAFIELD(string DisplayName, int MinValue, int MaxValue) { }
        public SYS_DATAFIELD(string DisplayName, Type ValueType, params string[] Options) { }
    }

    /// <summary>Whether the field may be empty.</summary>
    public class SYS_DATAFIELD_NULL : Attribute
    {
        public SYS_DATAFIELD_NULL(bool AllowNull) { }
    }

    /// <summary>Group the field is shown in.</summary>
    public class SYS_DATAFIELD_GROUPCODE : Attribute
    {
        public SYS_DATAFIELD_GROUPCODE(int GroupCode) { }
    }

    /// <summary>Safe-level mask the field is filtered with (see TextCheck.SafeFilter).</summary>
    public class SYS_DATAFIELD_SAFELEVEL : Attribute
    {
        public SYS_DATAFIELD_SAFELEVEL(string SafeLevel) { }
    }

    /// <summary>Display name and "value:text" options of a field.</summary>
    public class SYS_DATAFIELD_OPTION : Attribute
    {
        public SYS_DATAFIELD_OPTION(string DisplayName, string[] Options) { }
    }

    /// <summary>Options taken from the properties of an entity: display name, entity, default property.</summary>
    public class SYS_DATAFIELD_OPTION_ISINNER : Attribute
    {
        public SYS_DATAFIELD_OPTION_ISINNER(string DisplayName, string EntityName, string DefaultValue) { }
    }

    /// <summary>Marks the sort-order field and whether it sorts ascending.</summary>
    public class SYS_DATAFIELD_ORDER : Attribute
    {
        public SYS_DATAFIELD_ORDER(bool Asc) { }
    }
}
