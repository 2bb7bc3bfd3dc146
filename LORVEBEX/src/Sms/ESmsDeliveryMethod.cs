/*
 * Delivery method choices; SpecifiedPickupDirectory, value 0, is the only member.
 */
namespace LORVEBEX.Sms
{
  public enum ESmsDeliveryMethod
  {
    SpecifiedPickupDirectory = 0
  }
}
