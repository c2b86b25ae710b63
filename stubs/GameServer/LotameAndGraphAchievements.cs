// Stand-in for two outside services, answered by the server stand-in on 127.0.0.1: Lotame's data collection server (an
// event is a GET of /5/c={client}/e=app/mid={device id}/dt={id type}/seg={segment}) and the Facebook Graph API's app
// achievements (/v2.8/{app id}/achievements with an access token: a POST registers the achievement page named by
// `achievement` under a new id, its title read from the page's og:title as the Graph scrapes it; a GET lists them). The
// pages are files the server is given (Put).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

public sealed partial class GameServer
{
    readonly List<Dictionary<string, string>> lotameEvents = new List<Dictionary<string, string>>();
    readonly List<GraphAchievement> graphAchievements = new List<GraphAchievement>();
    long nextGraphId = 1000000000000001;

    public sealed class GraphAchievement
    {
        public string app, id, url, title;
    }

    // The Lotame events received, in order, each its path's key=value parts (c, e, mid, dt, seg).
    public Dictionary<string, string>[] LotameEvents
    {
        get { lock (lotameEvents) return lotameEvents.ToArray(); }
    }

    // The achievements registered with the Graph, in order.
    public GraphAchievement[] GraphAchievements
    {
        get { lock (graphAchievements) return graphAchievements.ToArray(); }
    }

    void HandleLotame()
    {
        Handle("/5/", request =>
        {
            var parts = request.Url.AbsolutePath.Substring(3).Split('/').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2);
            lock (lotameEvents) lotameEvents.Add(parts.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1])));
            return new byte[0];
        });
    }

    void HandleGraphAchievements()
    {
        Handle("/v2.8/", request =>
        {
            string[] path = request.Url.AbsolutePath.Split('/');
            bool post = request.HttpMethod == "POST";
            NameValueCollection query = Fields(request);
            if (path.Length != 4 || path[3] != "achievements" || string.IsNullOrEmpty(query["access_token"])) return null;
            lock (graphAchievements)
            {
                if (!post)
                {
                    int limit = int.TryParse(query["limit"], out limit) ? limit : 25;
                    var data = graphAchievements.Where(a => a.app == path[2]).Take(limit).Select(a => new { a.id, a.title });
                    return JsonSerializer.SerializeToUtf8Bytes(new { data });
                }
                // The page is read where the achievement's url points; only this server's files can be reached.
                string url = query["achievement"] ?? "";
                byte[] page = null;
                if (url.StartsWith(Url + "/")) lock (files) files.TryGetValue(new Uri(url).AbsolutePath, out page);
                Match title = page == null ? Match.Empty : Regex.Match(Encoding.UTF8.GetString(page), "<meta property=\"og:title\" content=\"([^\"]*)\"");
                if (!title.Success) return null;
                GraphAchievement achievement = graphAchievements.Find(a => a.app == path[2] && a.url == url);
                if (achievement == null) graphAchievements.Add(achievement = new GraphAchievement { app = path[2], id = (nextGraphId++).ToString(), url = url });
                achievement.title = System.Net.WebUtility.HtmlDecode(title.Groups[1].Value);
                return Encoding.UTF8.GetBytes("{\"success\":true}");
            }
        });
    }
}
