// Stand-in for the phone's launchers (Microsoft.Phone.Tasks): Show() writes one line naming the
// task and the fields the caller set, where the phone would open that screen.
using System;

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType
    {
        Applications,
        Music
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("MarketplaceReviewTask: the store's review page of this app");
        }
    }

    public class MarketplaceSearchTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public string SearchTerms { get; set; }

        public void Show()
        {
            Console.WriteLine("MarketplaceSearchTask: ContentType=" + ContentType + ", SearchTerms=" + SearchTerms);
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("EmailComposeTask: To=" + To + ", Subject=" + Subject + ", Body=" + Body);
        }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: Uri=" + Uri);
        }
    }
}
