/*
 * Loyalty exception that also carries the numeric response code of a Heartland request, which
 * callers read through ResponseCode.
 */
using System;
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Heartland
{
  public class HeartlandLoyaltyException : LoyaltyException
  {
    private readonly int _responseCode;

    public int ResponseCode => _responseCode;

    /// <summary>
    /// Chains to the full constructor with a null inner exception.
    /// </summary>
    public HeartlandLoyaltyException(int responseCode, string message)
      : this(responseCode, message, null)
    {
    }

    public HeartlandLoyaltyException(int responseCode, string message, Exception innerException)
      : base(message, innerException)
    {
      _responseCode = responseCode;
    }
  }
}
