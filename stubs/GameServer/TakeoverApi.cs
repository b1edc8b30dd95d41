// Stands in for the game's server: the takeover job of the game API: a takeover ID and password kept for the user
// with their limit (takeover/*.php), and at the title the user whose ID and password match, which becomes the current
// one on this phone (title/exe_title_takeover_check.php); no user is linked to a social account.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	sealed partial class GameApi
	{
		/// <summary>The user of the takeover ID and password (within their limit), which replaces the current one.</summary>
		JsonObject ExeTitleTakeoverCheck(ref JsonObject a_user, IDictionary<string, string> a_form)
		{
			string id = Field(a_form, "set_id"), pass = Field(a_form, "set_pass");
			JsonObject current = a_user;
			JsonObject found = new[] { current }.Where(u => u != null).Concat(_store.Kept().Where(u => current == null || (int)u["user_id"] != (int)current["user_id"]))
				.FirstOrDefault(u => u["takeover"] is JsonObject t && (string)t["id"] == id && (string)t["pass"] == pass && Parse((string)t["limit"]) >= Server.Time);
			if (found == null) return new JsonObject();
			return new JsonObject { ["get_take_over_user_data"] = MakeCurrent(ref a_user, found) };
		}

		/// <summary>a_found becomes the current user (the current one is kept); its user data as the client keeps it.</summary>
		JsonObject MakeCurrent(ref JsonObject a_user, JsonObject a_found)
		{
			if (a_user != null && (int)a_user["user_id"] != (int)a_found["user_id"]) _store.Keep(a_user);
			a_user = a_found;
			var data = new JsonObject();
			foreach (string key in new[] { "user_id", "uuid", "sv", "iv", "opening_step", "takeover_key", "owner_name", "lv", "team_name", "go_review" }) data[key] = a_found[key].DeepClone();
			return data;
		}

		/// <summary>No user is linked to a social account (the sign-in stand-ins never sign in): nothing found.</summary>
		JsonObject ExeTitleSocialTakeover(JsonObject a_user, IDictionary<string, string> a_form)
		{
			return a_user?["social_id"] != null && (string)a_user["social_id"] == Field(a_form, "social_id")
				? new JsonObject { ["get_social_login_user_data"] = a_user["user_id"].DeepClone() } : new JsonObject();
		}

		/// <summary>
		/// Keeps the takeover ID, password and limit for the user (a_prefix "re_": renews the password of its ID); the
		/// user's takeover key must match, and an ID kept for another user is refused.
		/// </summary>
		JsonObject ExeTakeover(JsonObject a_user, IDictionary<string, string> a_form, string a_prefix)
		{
			if (a_user == null) return Refused();
			string id = Field(a_form, a_prefix + "set_id") ?? "";
			JsonNode kept = a_user["takeover"];
			bool taken = _store.Kept().Any(u => (int)u["user_id"] != (int)a_user["user_id"] && (string)u["takeover"]?["id"] == id);
			if (Field(a_form, a_prefix + "takeover_key") != (string)a_user["takeover_key"] || id.Length == 0 || taken
				|| (a_prefix.Length > 0 && (string)kept?["id"] != id)) return Refused();
			DateTime limit = DateTime.Parse(Field(a_form, a_prefix + "limit"), CultureInfo.CurrentCulture);
			a_user["takeover"] = new JsonObject { ["id"] = id, ["pass"] = Field(a_form, a_prefix + "set_pass"), ["limit"] = limit.ToString(TIME_FORMAT) };
			return new JsonObject { ["take_over_date"] = limit.ToString("yyyy/MM/dd HH:mm:ss") };
		}

		/// <summary>The takeover ID and limit kept for the user, while the limit lasts.</summary>
		JsonObject ExeTakeoverSearch(JsonObject a_user)
		{
			JsonNode kept = a_user?["takeover"];
			if (kept == null || Parse((string)kept["limit"]) < Server.Time) return new JsonObject();
			return new JsonObject { ["setting"] = new JsonObject { ["id"] = (string)kept["id"], ["take_over_date"] = Parse((string)kept["limit"]).ToString("yyyy/MM/dd HH:mm:ss") } };
		}
	}
}
