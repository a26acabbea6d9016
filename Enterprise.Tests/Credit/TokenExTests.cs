using Stubs.CardHosts;
using Syrator.Tokenization;
using Syrator.Tokenization.TokenEx;
using Xunit;

namespace Enterprise.Tests.Credit
{
    public class TokenExTests
    {
        [Fact]
        public void Tokenize_and_detokenize_a_card_through_the_vault()
        {
            using (var host = new TokenExHost("vault-1", "key-1"))
            {
                ITokenizeCreditCards tokenizer = new TokenEx(new TokenExConnectionProperties(host.Url, "vault-1", "key-1"));

                var token = tokenizer.Tokenize("4111111111111111");

                Assert.NotEqual("4111111111111111", token);
                Assert.EndsWith("1111", token);
                Assert.Equal("4111111111111111", tokenizer.Detokenize(token));
                Assert.True(tokenizer.DeleteToken(token));
                Assert.Empty(host.Vault);
            }
        }

        [Fact]
        public void A_delete_the_vault_refuses_is_a_tokenization_error()
        {
            using (var host = new TokenExHost("vault-1", "key-1"))
            {
                var tokenizer = new TokenEx(new TokenExConnectionProperties(host.Url, "vault-1", "key-1"));
                var token = tokenizer.Tokenize("4111111111111111");
                Assert.True(tokenizer.DeleteToken(token));

                // The vault answers the second delete with "3001 : Token not found".
                Assert.Throws<TokenizationException>(() => tokenizer.DeleteToken(token));
            }
        }

        [Fact]
        public void A_refused_request_is_a_tokenization_error()
        {
            using (var host = new TokenExHost("vault-1", "key-1"))
            {
                var tokenizer = new TokenEx(new TokenExConnectionProperties(host.Url, "vault-1", "wrong"));

                Assert.Throws<TokenizationException>(() => tokenizer.Tokenize("4111111111111111"));
            }
        }
    }
}
