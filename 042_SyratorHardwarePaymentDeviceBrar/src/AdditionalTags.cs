/*
 * Carries an optional list of key and value string pairs, each held by a Tag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class AdditionalTags
{
    [DataMember(EmitDefaultValue = false)]
    public List<Tag>? Tags { get; set; }
}

public class Tag
{
    public string? Key { get; set; }
    public string? Value { get; set; }
}
