/*
 * Maps historical order records (payments, order discounts, item discounts, item modifiers and
 * items) onto TLog sale tender, discount, qualifier and product records through AutoMapper
 * profiles. Each profile's constructor declares its member mappings once, and AutoMapper applies
 * them whenever a mapper built from these profiles maps that source type. Discount amounts are
 * negated on the way out. Card token and cardholder name pass through RSA encryption before they
 * reach the tender record.
 */
using AutoMapper;
using Chef.Common.Mapping;
using Chef.Common.Persistence.Historical;
using Chef.Common.TLog.Common;
using Chef.Common.TLog.ProductSale;
using Chef.Common.TLog.Tender;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Chef.Transformer.Services.Mapper.AutoMapper
{
    public class FlattenedOrderPaymentToTLogSaleTender : Profile
    {
        public FlattenedOrderPaymentToTLogSaleTender()
        {
            // Card fields are not copied as they are: customer_token and cardholder both go
            // through EncryptData, so the tender record holds Base64 ciphertext or an empty
            // string.
            CreateMap<FlattenedOrderPayment, TLogSaleTender>()
                .ForMember(
                    dest => dest.tender_id,
                    opt => opt.MapFrom(src => src.TenderId)
                    )
                .ForMember(
                    dest => dest.amount,
                    opt => opt.MapFrom(src => src.Amount)
                    )
                .ForMember(
                    dest => dest.customer_token,
                    opt => opt.MapFrom(src => EncryptData(src.CardToken))
                    )
                .ForMember(
                    dest => dest.cardholder,
                    opt => opt.MapFrom(src => EncryptData(src.CardHolderName))
                    )
                ;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with the embedded RSA key using OAEP padding (the true
        /// argument) and returns the ciphertext as Base64. OAEP adds randomness, so the same card
        /// token gives different output on each call, and the result can't be compared or joined
        /// on. The key holds only modulus and exponent, so it can encrypt but not decrypt.
        /// </summary>
        string EncryptData(string value)
        {
            // Null and empty input both return an empty string, so absent card data stays blank
            // instead of reaching GetBytes, which throws on null.
            if (string.IsNullOrEmpty(value)) return string.Empty;

            byte[] plainText = Encoding.UTF8.GetBytes(value);
            // A new provider is created and loaded on each call. The plaintext must fit within the
            // OAEP limit for this key size, or Encrypt throws a CryptographicException.
            RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
            csp.FromXmlString(
                "<RSAKeyValue>" +
                "<Modulus>u2ifCTC0R1xXOVqaF/RtYz1b22cnVHGSnTN9aQyL0wQMrZNv1RxdnrSwSBGk9Fmd27kpONlJdkUeojghBlZ9kWnVToxLgZ0KMwTGKFKZq6Kddvx414bc1yR6iRXfavSvC0MEjY4mj+75MQd21Y+7XCkJb7MYuwicPwTibeRY2nsJhG/r/VQ5vStAontCGADfp+xNRQS68t9sSipVNcL27ggiRvC5An3p5fRbqtcQrHqg7WHCZU3N+f6cWT1TY65odIaZ1dUbCdtywXSujGecsRAZxT3MDNXh0KJf/7haH/7w99DZRxhbSCdnmdcvKKePOu/1IKm1izPg0xJ5ODYv2pol8Ic5vWAoywWjwi8DyM/9QtZzglm31SABalu0vj1eYObFCwu2MEzC5vtGvQbuPe0akTG5z0g569AqRa50LWtFFVVHwAOaC7cBjhx97EzJcsCljkE6PeJ3I0Gy8FqgCoaEblh/YM+KTVimdTY2qvwPPToQgn+mUk/2k/fnZOC+pJOvvbUxbMrHVxPVoXDWr1ycyiq3hoVA4WDCemk8rg5f52JUE4RYuoY/653eFcjlR1Y203kTnwSj6lJcIf4b5XdW3L7R63mM8nRMs2862jKoPHcxiK3/T6YwwDR/XY768OHGAOCFHNIUi/TpJcvZttKVPGOr8jOyopGCTmzpKwk=</Modulus>" +
                "<Exponent>AQAB</Exponent>" +
                "</RSAKeyValue>");
            return Convert.ToBase64String(csp.Encrypt(plainText, true));
        }
    }

    public class OrderDiscountToTLogSaleDiscount : Profile
    {
        public OrderDiscountToTLogSaleDiscount()
        {
            // discount_reference_uid carries the same DiscountId as text, so 17 becomes "17".
            // Amount is negated, so a 5.00 discount is written as -5.00.
            CreateMap<OrderDiscount, TLogSaleDiscount>()
                .ForMember(
                    dest => dest.discount_id,
                    opt => opt.MapFrom(src => src.DiscountId)
                    )
                .ForMember(
                    dest => dest.discount_reference_uid,
                    opt => opt.MapFrom(src => src.DiscountId.ToString())
                    )
                .ForMember(
                    dest => dest.amount,
                    opt => opt.MapFrom(src => -src.Amount)
                    )
                ;
        }
    }

    public class OrderItemDiscountToTLogSaleDiscount : Profile
    {
        public OrderItemDiscountToTLogSaleDiscount()
        {
            // Item discounts take their id from the item discount's own Id, not from an
            // order-level DiscountId. Amount is negated the same way, so 2.50 becomes -2.50.
            CreateMap<OrderItemDiscount, TLogSaleDiscount>()
                .ForMember(
                    dest => dest.discount_id,
                    opt => opt.MapFrom(src => src.Id)
                    )
                .ForMember(
                    dest => dest.amount,
                    opt => opt.MapFrom(src => -src.Amount)
                    )
                ;
        }
    }

    public class OrderItemModifierToTLogSaleQualifier : Profile
    {
        public OrderItemModifierToTLogSaleQualifier()
        {
            // One Price fills amount, price and a_la_carte_price alike, so a modifier priced 1.25
            // reports 1.25 in all three.
            CreateMap<OrderItemModifier, TLogSaleQualifier>()
                .ForMember(
                    dest => dest.modifier_id,
                    opt => opt.MapFrom(src => src.Id)
                    )
                .ForMember(
                    dest => dest.qualifier_name,
                    opt => opt.MapFrom(src => src.Description)
                    )
                .ForMember(
                    dest => dest.amount,
                    opt => opt.MapFrom(src => src.Price)
                    )
                .ForMember(
                    dest => dest.price,
                    opt => opt.MapFrom(src => src.Price)
                    )
                .ForMember(
                    dest => dest.a_la_carte_price,
                    opt => opt.MapFrom(src => src.Price)
                    )
                ;
        }
    }

    public class OrderItemToTLogSaleProduct : Profile
    {
        public OrderItemToTLogSaleProduct()
        {
            // amount takes Price as it is, with no quantity applied in this map.
            CreateMap<OrderItem, TLogSaleProduct>()
                .ForMember(
                    dest => dest.product_id,
                    opt => opt.MapFrom(src => src.Id)
                    )
                .ForMember(
                    dest => dest.product_name,
                    opt => opt.MapFrom(src => src.Description)
                    )
                .ForMember(
                    dest => dest.amount,
                    opt => opt.MapFrom(src => src.Price)
                    )
                .ForMember(
                    dest => dest.price,
                    opt => opt.MapFrom(src => src.Price)
                    )
                ;
        }
    }

}
