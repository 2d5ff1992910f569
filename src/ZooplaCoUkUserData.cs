/*
 * Plain property bag describing one user: a name and about text, a language, a verification
 * status, a numeric id, several boolean flags, an image array, an untyped locations value and a
 * nested showroom address. Each property only reads and writes its own field, so nothing ties
 * related values together or checks them. The lower snake_case names differ from the Pascal case
 * used in the settings class.
 */
namespace Obsalin;

public class ZooplaCoUkUserData
{
   private string _about;
   private bool _anonymous;
   /// <summary>
   /// has_phone, is_phone_visible and phone are set independently, so phone can be null or empty
   /// while has_phone is true, and the reverse.
   /// </summary>
   private bool _has_phone;
   /// <summary>
   /// An id that was never assigned reads as 0, just as unassigned flags read as false.
   /// </summary>
   private int _id;
   /// <summary>
   /// Null until assigned; callers must check before iterating.
   /// </summary>
   private ZooplaCoUkUserImages[] _images;
   private bool _is_banned;
   private bool _is_business;
   private bool _is_phone_visible;
   private string _lang;
   /// <summary>
   /// Typed as object, so a caller has to test the runtime type before using its contents.
   /// </summary>
   private object _locations;
   private string _name;
   private bool _name_provided;
   private string _phone;
   /// <summary>
   /// Null until assigned, so access to its members needs a null check.
   /// </summary>
   private ZooplaCoUkShowroomAddress _showroom_address;
   private string _verification_status;

   public string about
   {
      get
      {
         return _about;
      }
      set
      {
         _about = value;
      }
   }

   public bool anonymous
   {
      get
      {
         return _anonymous;
      }
      set
      {
         _anonymous = value;
      }
   }

   public bool has_phone
   {
      get
      {
         return _has_phone;
      }
      set
      {
         _has_phone = value;
      }
   }

   public int id
   {
      get
      {
         return _id;
      }
      set
      {
         _id = value;
      }
   }

   public ZooplaCoUkUserImages[] images
   {
      get
      {
         return _images;
      }
      set
      {
         _images = value;
      }
   }

   public bool is_banned
   {
      get
      {
         return _is_banned;
      }
      set
      {
         _is_banned = value;
      }
   }

   public bool is_business
   {
      get
      {
         return _is_business;
      }
      set
      {
         _is_business = value;
      }
   }

   public bool is_phone_visible
   {
      get
      {
         return _is_phone_visible;
      }
      set
      {
         _is_phone_visible = value;
      }
   }

   public string lang
   {
      get
      {
         return _lang;
      }
      set
      {
         _lang = value;
      }
   }

   public object locations
   {
      get
      {
         return _locations;
      }
      set
      {
         _locations = value;
      }
   }

   public string name
   {
      get
      {
         return _name;
      }
      set
      {
         _name = value;
      }
   }

   public bool name_provided
   {
      get
      {
         return _name_provided;
      }
      set
      {
         _name_provided = value;
      }
   }

   public string phone
   {
      get
      {
         return _phone;
      }
      set
      {
         _phone = value;
      }
   }

   public ZooplaCoUkShowroomAddress showroom_address
   {
      get
      {
         return _showroom_address;
      }
      set
      {
         _showroom_address = value;
      }
   }

   public string verification_status
   {
      get
      {
         return _verification_status;
      }
      set
      {
         _verification_status = value;
      }
   }
}
