/*
 * Wraps a single ZooplaCoUkUserData in a data property, adding no logic.
 */
namespace Obsalin;

public class ZooplaCoUkUser
{
   private ZooplaCoUkUserData _data;

   public ZooplaCoUkUserData data
   {
      get
      {
         return _data;
      }
      set
      {
         _data = value;
      }
   }
}
