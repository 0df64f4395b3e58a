/*
 * Builds a tab listing the products of one Viasat category, fetched the first time Load runs. Load
 * downloads an XML feed from one host for Sport and another for every other channel, escapes
 * ampersands so it parses, and turns each Product element into an item in one group carrying its
 * product id. IsLoaded stops repeat downloads.
 */
using System;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Microsoft.MediaCenter.UI;

namespace Playkanaler
{
    public class ViasatProductTab : Tab
    {
        int id;
        ViasatChannel channel;

        public ViasatProductTab()
        {
            this.Title = "";
        }

        public ViasatProductTab(ViasatChannel vc, int _id)
        {
            this.id = _id;
            this.channel = vc;
            this.IsLoaded = false;
        }

        public override void Load()
        {
            if (!IsLoaded)
            {
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                client.Headers.Add("User-Agent", "Mozilla/4.0+");

                XDocument doc;

                // All supported channels and streams, except for Sport

                if (this.channel != ViasatChannel.Sport)
                {
                    String feed = client.DownloadString("http://viastream.viasat.tv/Products/Category/" + this.id);
                    feed = feed.Replace("&", "&amp;");
                    doc = XDocument.Parse(feed);
                }

                // SPORT uses the old service, but with a slight change in URL.

                else
                {
                    String feed = client.DownloadString("http://viastream.player.mtgnewmedia.se/xml/xmltoplayer.php?type=Products&category=" + this.id);
                    feed = feed.Replace("&", "&amp;");
                    doc = XDocument.Parse(feed);
                }

                View = new ListView();
                var g = new Group();

                foreach(var pr in doc.Element("Products").Elements("Product"))
                {
                    // ToString yields the Title element's markup, not its text, so the next lines
                    // keep only what lies between the last '[' and the next ']', e.g.
                    // "<Title><![CDATA[Nyheter]]></Title>" becomes "Nyheter".
                    var i = new Item(Convert.ToString(this.id) + " " + pr.Element("Title").ToString(), g.Count);
                    i.Title = i.Title.Substring(i.Title.LastIndexOf('[') + 1);
                    i.Title = i.Title.Remove(i.Title.IndexOf(']'));
                    i.Title = i.Title.Replace("&amp;", "&");

                    // Int32.Parse throws on a non-numeric ProductId, which ends Load with IsLoaded
                    // still false.
                    i.Attributes["id"] = Int32.Parse(pr.Element("ProductId").Value);

                    g.Add(i);
                }

                this.Add(g);
                // Set only after every product is added, so a failed download or parse leaves the
                // tab to try again on the next Load.
                this.IsLoaded = true;
            }
        }
    }
}
