namespace Syrator.Gift.Valutec.ValuetecApi
{
    /// <summary>
    /// The card program a request is for; the processor runs gift cards.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:syrator:valutec:giftcards")]
    public enum ProgramType
    {
        Gift,
    }
}
