namespace Obsalin;

public class ZooplaCoUkUser
{
   private ZooplaCoUkUserData cb;

   public ZooplaCoUkUserData data
   {
      get
      {
         return cb;
      }
      set
      {
         cb = value;
      }
   }
}
