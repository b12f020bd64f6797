/*
 * Downloads an RSS feed over HTTP and reads from the parsed XML either its channel fields, one
 * item, all items or the item count. Each method makes its own synchronous request and parses the
 * whole response, so calling GetRssItemsCount and then GetRssItem fetches the feed twice, and the
 * feed may change in between. The XPath paths start at an rss root element with a channel child,
 * so a document of any other shape gives empty fields or no items. Any request or parse failure is
 * swallowed and turned into an empty result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.IO;

namespace DalvaRia.Sidebar.Gadgets.RSSGadget
{
    class RssManager
    {
        public static RssInfo GetRssInfo(String url)
        {
            // Create body
            XmlDocument xDoc = new XmlDocument();
            // Setting the resolver to null stops the loader from fetching any external DTDs or
            // entities that the feed refers to.
            xDoc.XmlResolver = null;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            try
            {
                // The response is disposed when the block ends. An error status or a network
                // failure throws here and lands in the catch.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // Response tester
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    xDoc.Load(sr);

                    // Create object             
                    RssInfo info = new RssInfo();
                    XmlNode node = null;

                    // Each channel field falls back to an empty string when its element is absent,
                    // so a feed that loaded never leaves a field null.
                    node = xDoc.SelectSingleNode("rss/channel/title");
                    if (node != null)
                        info.Title = node.InnerText;
                    else
                        info.Title = "";

                    node = xDoc.SelectSingleNode("rss/channel/description");
                    if (node != null)
                        info.Description = node.InnerText;
                    else
                        info.Description = "";

                    node = xDoc.SelectSingleNode("rss/channel/link");
                    if (node != null)
                        info.Link = node.InnerText;
                    else
                        info.Link = "";

                    node = xDoc.SelectSingleNode("rss/channel/lastBuildDate");
                    if (node != null)
                        info.LastBuildDate = node.InnerText;
                    else
                        info.LastBuildDate = "";

                    node = xDoc.SelectSingleNode("rss/channel/pubDate");
                    if (node != null)
                        info.Date = node.InnerText;
                    else
                        info.Date = "";

                    // Return
                    return info;
                }
            }
            catch
            {
                // Return empty
                return new RssInfo();
            }
        }

        /// <summary>
        /// Returns the item at the zero-based position id, found by counting items in document
        /// order; for example, id 2 yields the third item. A negative id, or one at or past the
        /// item count, gives an empty RssItem.
        /// </summary>
        public static RssItem GetRssItem(String url, int id)
        {
            // Create body
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // Response tester
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    xDoc.Load(sr);

                    // Read into list
                    XmlNodeList nodes = xDoc.SelectNodes("rss/channel/item");
                    // i counts the items visited so far. The loop returns at the first match, so
                    // items after it are never read.
                    int i = 0;
                    foreach (XmlNode node in nodes)
                    {
                        if (i == id)
                        {
                            // Create object             
                            RssItem info = new RssItem();
                            // Unlike GetRssItems, a missing child element here makes InnerText
                            // throw, and the catch then returns an empty RssItem for that
                            // position.
                            info.Title = node.SelectSingleNode("title").InnerText;
                            info.Description = node.SelectSingleNode("description").InnerText;
                            info.Link = node.SelectSingleNode("link").InnerText;
                            info.Guid = node.SelectSingleNode("guid").InnerText;
                            info.Date = node.SelectSingleNode("pubDate").InnerText;

                            // Return object
                            return info;
                        }
                        i++;
                    }
                    // Return empty
                    return new RssItem();
                }
            }
            catch
            {
                // Return empty
                return new RssItem();
            }
        }

        /// <summary>
        /// Builds one RssItem for each item element, in document order. An item that lacks a child
        /// element keeps that property unset instead of failing.
        /// </summary>
        public static List<RssItem> GetRssItems(String url)
        {
            // Make new object
            List<RssItem> rssitems = new List<RssItem>();

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;


            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // Response tester
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    xDoc.Load(sr);

                    // Read into list
                    XmlNodeList nodes = xDoc.SelectNodes("rss/channel/item");
                    RssItem rssitem;
                    foreach (XmlNode node in nodes)
                    {
                        // Create object             
                        rssitem = new RssItem();
                        // The indexer returns the first child element with that name, or null when
                        // there is none.
                        if (node["title"] != null)
                            rssitem.Title = node["title"].InnerText;
                        if (node["description"] != null)
                            rssitem.Description = node["description"].InnerText;
                        if (node["link"] != null)
                            rssitem.Link = node["link"].InnerText;
                        if (node["guid"] != null)
                            rssitem.Guid = node["guid"].InnerText;
                        if (node["pubDate"] != null)
                            rssitem.Date = node["pubDate"].InnerText;

                        rssitems.Add(rssitem);
                    }

                    // Return List
                    return rssitems;
                }
            }
            catch
            {
                // Return empty List
                return new List<RssItem>();
            }
        }

        /// <summary>
        /// Unlike the other methods, this one is an instance method. A failed request or parse
        /// returns 0, the same result as a feed with no items.
        /// </summary>
        public int GetRssItemsCount(String url)
        {
            // Create body
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // Response tester
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    xDoc.Load(sr);

                    // Read into list
                    XmlNodeList nodes = xDoc.SelectNodes("rss/channel/item");

                    // Return number
                    return nodes.Count;
                }
            }
            catch
            {
                // Return empty
                return 0;
            }
        }
    }
}
