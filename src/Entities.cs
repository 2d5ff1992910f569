using System.Collections.Generic;

namespace Obsalin.Makinaturkiye.Coms.Entities
{
    /// <summary>One item of the marketplace: read from a listing page, completed from its detail page.</summary>
    public class Report
    {
        public string Title { get; set; } = "";
        public string Company { get; set; } = "";
        public string Phone { get; set; } = "";
        public string URL { get; set; } = "";
        public string ImageUrl1 { get; set; } = "";
        public string ImageUrl2 { get; set; } = "";
        public string PostDate { get; set; } = "";
        public string LastLogin { get; set; } = "";
        public string Address { get; set; } = "";
        public string Description { get; set; } = "";
        public bool IsDetailCollected { get; set; }
    }

    /// <summary>What the page's getRect gives back for an element.</summary>
    public class Rectangle
    {
        public double top { get; set; }
        public double bottom { get; set; }
    }
}
