/*
 * Holds one mutable set of settings: login credentials, two phone-related strings, a flag for
 * keeping only records that have a phone, three minimum/maximum interval pairs and a URL filter
 * string. Every property reads and writes its backing field directly, with no validation or change
 * notification. The constructor sets all defaults, so a new instance is usable without further
 * setup.
 */
namespace Obsalin;

public class AppSettings
{
   private string phoneFormat;
   private string filterPhoneInitial;
   private string username;
   private string password;
   private bool isSaveOnlyHasPhone;
   /// <summary>
   /// The three interval pairs are stored as separate ints; the setters accept any value, so a Min
   /// above its Max, or a negative number, is kept exactly as given.
   /// </summary>
   private int intervalListMin;
   private int intervalListMax;
   private int intervalNextPageMin;
   private int intervalNextPageMax;
   private int intervalDetailMin;
   private int intervalDetailMax;
   private string filterUrls;

   public string PhoneFormat
   {
      get
      {
         return phoneFormat;
      }
      set
      {
         phoneFormat = value;
      }
   }

   public string FilterPhoneInitial
   {
      get
      {
         return filterPhoneInitial;
      }
      set
      {
         filterPhoneInitial = value;
      }
   }

   public string Username
   {
      get
      {
         return username;
      }
      set
      {
         username = value;
      }
   }

   public string Password
   {
      get
      {
         return password;
      }
      set
      {
         password = value;
      }
   }

   public bool IsSaveOnlyHasPhone
   {
      get
      {
         return isSaveOnlyHasPhone;
      }
      set
      {
         isSaveOnlyHasPhone = value;
      }
   }

   public int IntervalListMin
   {
      get
      {
         return intervalListMin;
      }
      set
      {
         intervalListMin = value;
      }
   }

   public int IntervalListMax
   {
      get
      {
         return intervalListMax;
      }
      set
      {
         intervalListMax = value;
      }
   }

   public int IntervalNextPageMin
   {
      get
      {
         return intervalNextPageMin;
      }
      set
      {
         intervalNextPageMin = value;
      }
   }

   public int IntervalNextPageMax
   {
      get
      {
         return intervalNextPageMax;
      }
      set
      {
         intervalNextPageMax = value;
      }
   }

   public int IntervalDetailMin
   {
      get
      {
         return intervalDetailMin;
      }
      set
      {
         intervalDetailMin = value;
      }
   }

   public int IntervalDetailMax
   {
      get
      {
         return intervalDetailMax;
      }
      set
      {
         intervalDetailMax = value;
      }
   }

   public string FilterUrls
   {
      get
      {
         return filterUrls;
      }
      set
      {
         filterUrls = value;
      }
   }

   /// <summary>
   /// Credentials start as empty strings rather than null, the phone-only flag starts off, and
   /// every interval pair starts at 1 for Min and 5 for Max.
   /// </summary>
   public AppSettings()
   {
      Username = "";
      Password = "";
      // These three string defaults come from Module1.SERT calls, each with its own literal and
      // integer argument; the resulting text depends entirely on that method.
      PhoneFormat = Module1.SERT("", 866241269);
      FilterPhoneInitial = Module1.SERT("蘐", 36341285);
      IsSaveOnlyHasPhone = false;
      IntervalListMin = 1;
      IntervalListMax = 5;
      IntervalNextPageMin = 1;
      IntervalNextPageMax = 5;
      IntervalDetailMin = 1;
      IntervalDetailMax = 5;
      FilterUrls = Module1.SERT("", 401840374);
   }
}
