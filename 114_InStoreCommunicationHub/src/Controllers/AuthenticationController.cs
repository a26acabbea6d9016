/*
 * Issues signed bearer tokens in exchange for a user name and password posted as JSON.
 * Authenticate returns 400 for an invalid model. Otherwise it checks the credentials and, on a
 * match, has CreateToken build an HMAC-SHA256 signed JWT from the JwtOptions read once at
 * construction. Any other input gets 401.
 */
using InStore.CommunicationHub.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace InStore.CommunicationHub.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AuthenticationController : ControllerBase
    {
        /// <summary>
        /// Identity built only after the credentials match; its id and role become the token's sub
        /// and role claims.
        /// </summary>
        private class InStoreApiUser {
            public int UserId { get; set; }
            public string UserName { get; set; }
            public string Role { get; set; }
            public InStoreApiUser(int userId, string userName, string role)
            {
                UserId = userId;
                UserName = userName;
                Role = role;
            }
        }

        private readonly JwtOptions _configuration;
    
        public AuthenticationController(IOptions<JwtOptions> configuration)
        {
            _configuration = configuration.Value;
        }

        [HttpPost("authenticate")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        public ActionResult<AuthenticationResponse> Authenticate([FromBody] AuthenticationRequest request)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest();
            }

            // The out user is null when this returns false, so it is read only inside the success
            // branch.
            if (ValidateUserCredentials(request.UserName, request.Password, out var user))
            {
                var token = CreateToken(user, out var expirationTime);

                var response = new AuthenticationResponse(token, expirationTime);

                return Ok(response);
            }

            return Unauthorized();
        }

        private string CreateToken(InStoreApiUser user, out DateTime expirationTime)
        {
            // The signing key is the UTF-8 bytes of the configured secret, and the issuer and
            // audience come from the same options.
            var securityKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_configuration.SecretKey));
            var signingCredentials = new SigningCredentials(securityKey, SecurityAlgorithms.HmacSha256);

            var claims = new List<Claim>()
            {
                new Claim(JwtRegisteredClaimNames.Sub, user.UserId.ToString()),
                new Claim("role", user.Role),
            };

            // The lifetime is set in hours by configuration: with a value of 8, a token issued at
            // 10:00 UTC expires at 18:00 UTC.
            var tokenValidityInHours = _configuration.TokenTimeToLiveInHours;
            var token = new JwtSecurityToken(
                issuer: _configuration.Issuer,
                audience: _configuration.Audience,
                claims: claims,
                notBefore: DateTime.UtcNow,
                expires: DateTime.UtcNow.AddHours(tokenValidityInHours),
                signingCredentials);

            // ValidTo is the token's expiry in UTC, returned to the caller next to the encoded
            // token.
            expirationTime = token.ValidTo;
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        /// <summary>
        /// Accepts exactly one fixed user name and password pair, compared by case-sensitive string
        /// equality; every other pair, including nulls, fails.
        /// </summary>
        private bool ValidateUserCredentials(string userName, string password, out InStoreApiUser user) 
        {
            if (userName != "SuperUser" || password != "<API_USER_PASSWORD>")
            {
                user = null;
                return false;
            }

            user = new InStoreApiUser(1, "SuperUser", "InStoreApiUser");
            return true;
        }
    }
}
