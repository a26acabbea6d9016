namespace Syrator.Hardware.PaymentDevice.FakePay
{
    /// <summary>
    /// Provides methods required to serialize/deserialize Fake Pay request/response properties.  We need custom binding capabilities based
    /// on request type parameters.  Rather than write everything from scratch, we're creating a "wrapper" class to
    /// limit references to DataContractSerializer and BymlRequest to a single location.
    /// </summary>
    public interface IFakePayXmlSerializer
    {
        /// <summary>
        /// T has no constraint, so any type can be requested. The caller must pick the type that
        /// matches the XML it received.
        /// </summary>
        T DeserializeResponse<T>(string xmlString);

        /// <summary>
        /// The constraint limits serialization to FakePayBaseRequest types. formatOutput defaults
        /// to true, so callers that want compact XML must pass false.
        /// </summary>
        string SerializeRequest<T>(T value, bool formatOutput = true) where T : FakePayBaseRequest;
    }
}
