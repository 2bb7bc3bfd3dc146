/*
 * Delivery method choices; SpecifiedPickupDirectory, value 0, is the only member.
 */
namespace LORVEBEX.Icq
{
  public enum EIcqDeliveryMethod
  {
    SpecifiedPickupDirectory = 0
  }
}
