// Stands in for the game's server: the notices (data/information.json) in the game API, their list with the banners
// (information/get_info_list.php) and a notice's lines (information/get_info_detail.php), and the pages that the web view
// and the browser open: the notices' page (html/information/information_top.php) and the contact form
// (contact/contact_input.php).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The notices shown now, in the data's order (the client sorts them).</summary>
		JsonObject[] Notices()
		{
			var now = Server.Time;
			return _master.Settings("information")["notices"].AsObject().Select(n => n.Value.AsObject())
				.Where(n => Parse((string)n["start_time"]) <= now && now <= Parse((string)n["end_time"])).ToArray();
		}

		/// <summary>The notices' ids and titles (now seen by the user), and the banners with their image and transition.</summary>
		JsonObject GetInfoList(JsonObject a_user)
		{
			if (a_user != null) a_user["info_seen"] = new JsonArray(Notices().Select(n => n["id"].DeepClone()).ToArray());
			return new JsonObject
			{
				["info_list_data"] = Index(Notices().Select(n => (JsonNode)new JsonObject { ["id"] = (int)n["id"], ["title"] = (string)n["title"] })),
				["banner_data"] = _master.Settings("information")["banners"].DeepClone(),
			};
		}

		/// <summary>The lines of the notice whose id is sent as title (none for a notice not shown).</summary>
		JsonObject GetInfoDetail(IDictionary<string, string> a_form)
		{
			JsonObject notice = Notices().FirstOrDefault(n => ((int)n["id"]).ToString() == Field(a_form, "title"));
			var lines = notice?["details"].AsArray().Select(d =>
			{
				JsonObject line = d.DeepClone().AsObject();
				line["id"] = (int)notice["id"];
				return (JsonNode)line;
			});
			return new JsonObject { ["info_detail_data"] = Index(lines ?? Enumerable.Empty<JsonNode>()) };
		}

		/// <summary>A page of the web view or the browser, or null: the notices' page lists the notices shown; the contact page is a form.</summary>
		public string Page(string a_path)
		{
			string body;
			switch (a_path)
			{
				case "web/html/information/information_top.php":
					body = "<h1>お知らせ</h1><ul>" + string.Concat(Notices().Select(n => "<li>" + WebUtility.HtmlEncode((string)n["title"]) + "</li>")) + "</ul>";
					break;
				case "web/contact/contact_input.php":
					body = "<h1>お問い合わせ</h1><form method=\"post\"><textarea name=\"message\"></textarea><input type=\"submit\"></form>";
					break;
				default:
					return null;
			}
			return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>" + body + "</body></html>";
		}
	}
}
