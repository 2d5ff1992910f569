namespace Obsalin;

public class AppSettings
{
   private string bo;
   private string bp;
   private string bq;
   private string br;
   private bool bs;
   private int bt;
   private int bu;
   private int bv;
   private int bw;
   private int bx;
   private int bz;
   private string ca;

   public string PhoneFormat
   {
      get
      {
         return bo;
      }
      set
      {
         bo = value;
      }
   }

   public string FilterPhoneInitial
   {
      get
      {
         return bp;
      }
      set
      {
         bp = value;
      }
   }

   public string Username
   {
      get
      {
         return bq;
      }
      set
      {
         bq = value;
      }
   }

   public string Password
   {
      get
      {
         return br;
      }
      set
      {
         br = value;
      }
   }

   public bool IsSaveOnlyHasPhone
   {
      get
      {
         return bs;
      }
      set
      {
         bs = value;
      }
   }

   public int IntervalListMin
   {
      get
      {
         return bt;
      }
      set
      {
         bt = value;
      }
   }

   public int IntervalListMax
   {
      get
      {
         return bu;
      }
      set
      {
         bu = value;
      }
   }

   public int IntervalNextPageMin
   {
      get
      {
         return bv;
      }
      set
      {
         bv = value;
      }
   }

   public int IntervalNextPageMax
   {
      get
      {
         return bw;
      }
      set
      {
         bw = value;
      }
   }

   public int IntervalDetailMin
   {
      get
      {
         return bx;
      }
      set
      {
         bx = value;
      }
   }

   public int IntervalDetailMax
   {
      get
      {
         return bz;
      }
      set
      {
         bz = value;
      }
   }

   public string FilterUrls
   {
      get
      {
         return ca;
      }
      set
      {
         ca = value;
      }
   }

   public AppSettings()
   {
      Username = "";
      Password = "";
      string text = "";
      PhoneFormat = global::Module1.SERT(text, 866241269);
      string text2 = "蘐";
      FilterPhoneInitial = global::Module1.SERT(text2, 36341285);
      IsSaveOnlyHasPhone = false;
      IntervalListMin = 1;
      IntervalListMax = 5;
      IntervalNextPageMin = 1;
      IntervalNextPageMax = 5;
      IntervalDetailMin = 1;
      IntervalDetailMax = 5;
      string text3 = "";
      FilterUrls = global::Module1.SERT(text3, 401840374);
   }
}
