// Stand-in for the game's server (the real one is not in the repository): the one player's world, seeded from world.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>
/// Everything the client reads, built from the seed and changed by the client's posts. Units are
/// a catalogue ("units"); the player's owned units ("solids") and decks refer to it by id.
/// </summary>
public class World
{
	readonly JsonObject w;
	JsonObject P => w["player"].AsObject();
	/// <summary>Purchases are refused unless a test turns this on itself.</summary>
	public bool AcceptPurchases;

	World(JsonObject root) { w = root; }

	public static World Load()
	{
		using var s = typeof(World).Assembly.GetManifestResourceStream("world.json");
		return new World(JsonNode.Parse(s).AsObject());
	}

	/// <summary>A copy of any part of the world (tests inspect it this way).</summary>
	public JsonNode Get(string key) => w[key]?.DeepClone();

	static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	static int Int(Dictionary<string, string> p, string k) => p.TryGetValue(k, out var v) && int.TryParse(v, out var i) ? i : 0;
	static string Str(Dictionary<string, string> p, string k) => p.TryGetValue(k, out var v) ? v : "";
	// An ID or passcode as the screens show it ("100.001", "1234-5678-9012"): only its digits count.
	static string Digits(Dictionary<string, string> p, string k) => new string(Str(p, k).Where(char.IsDigit).ToArray());
	static JsonObject Ok(string result = "ok") => new JsonObject { ["result"] = result };

	public JsonNode Handle(string name, Dictionary<string, string> p)
	{
		lock (this)
		{
			switch (name)
			{
			case "Echo":
				if (Str(p, "mode") == "error") throw new ApiError(900, "error requested by mode=error");
				return new JsonObject(p.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)kv.Value)));
			case "UserPing":
				return new JsonObject { ["user_id"] = (int)P["user_id"], ["nickname"] = P["nickname"]?.DeepClone(), ["marching"] = (int)P["marching"] };
			case "Registration":
				if (Str(p, "inviter") != "" && Users[Digits(p, "inviter")] == null) return Ok("wrong_id");
				if (Str(p, "nickname") == "") return Ok("empty");
				P["nickname"] = Str(p, "nickname");
				return Ok();
			case "UserHandover":
				return Ok(Digits(p, "passcode") != "" && Digits(p, "passcode") == (string)w["preference"]["handover_passcode"] ? "ok" : "ng");
			case "DataFetch": return Fetch(Str(p, "data"), p);
			case "UserProfile": return Profile(Int(p, "id"));
			case "FriendSearch":
				return new JsonArray(w["supporters"].AsArray().Select(id => (JsonNode)UserEntry((int)id)).ToArray());
			case "UnitList": return new JsonArray(Solids.Select(kv => (JsonNode)Solid(int.Parse(kv.Key))).ToArray());
			case "EditProfile":
			case "ProfileEdit":
				if (p.ContainsKey("nickname")) P["nickname"] = Str(p, "nickname");
				if (p.ContainsKey("prof_comment")) P["prof_comment"] = Str(p, "prof_comment");
				// GeneralProfEdit posts "for" (nickname or comment) and "value".
				if (Str(p, "for") == "nickname" && Str(p, "value") != "") P["nickname"] = Str(p, "value");
				if (Str(p, "for") == "comment") P["prof_comment"] = Str(p, "value");
				return Ok();
			case "DeckEdit": return DeckEdit(Int(p, "deck"), Int(p, "position"), Str(p, "solid"));
			case "DeckChange":
				if (Int(p, "active") < 0 || Int(p, "active") >= Decks.Count) throw new ApiError(400, "no such deck");
				P["active_deck"] = Int(p, "active");
				return Ok();
			case "QuestStart": return QuestStart(Int(p, "quest"), Int(p, "supporter"), Int(p, "deck"));
			case "MarchBegin": return MarchBegin(Int(p, "march"));
			case "QuestTest": return QuestTest(MarchBegin(Int(p, "march")));
			case "MarchUpdate": return MarchUpdate(p);
			case "MarchResult": return Marches[Int(p, "march").ToString()]?["result"]?.DeepClone() ?? throw new ApiError(404, "no such march");
			case "FriendEdit": return FriendEdit(Str(p, "edit"), Int(p, "peer"));
			case "MessageEdit": return MessageEdit(p);
			case "MessageCheck": P["message_last_check"] = Str(p, "check"); return Ok();
			case "AnnounceCheck": P["announce_last_check"] = Now; return Ok();
			case "PreferenceUpdate":
				foreach (var kv in p) if (kv.Key != "uid" && w["preference"][kv.Key] != null) w["preference"][kv.Key] = int.Parse(kv.Value);
				return Ok();
			case "CoinPurchase":
				if (!AcceptPurchases) throw new ApiError(402, "purchase refused");
				// The receipt names the product; the coins added are that product's number in the sale list.
				string product = (string)JsonNode.Parse(Str(p, "receipt"))?["productId"];
				var sale = Data["CoinReady"]["sale_list"].AsArray().FirstOrDefault(x => (string)x["product_id"] == product) ?? throw new ApiError(400, "unknown product");
				P["coin"] = (int)P["coin"] + (int)sale["num"];
				return Ok();
			case "CoinUse": return CoinUse(Str(p, "use"));
			case "LotteryDraw": return LotteryDraw(Int(p, "lottery"), Math.Max(1, Int(p, "num")));
			case "LoginCheck": return LoginCheck();
			case "MissionHonor": return MissionHonor(Str(p, "mission"));
			case "PacketReceive": return PacketReceive(Str(p, "packet"));
			case "ReviewSubmit":
				if (!(bool)P["reviewed"]) { P["reviewed"] = true; AddPacket(w["defines"]["review_prize"], "レビュー"); }
				return Ok();
			case "VoucherPunch":
				var voucher = w["vouchers"][Str(p, "code")];
				if (voucher == null) return Ok("invalid");
				if ((bool)(voucher["punched"] ?? false)) return Ok("punched");
				voucher["punched"] = true;
				AddPacket(voucher["prize"], "シリアルコード");
				return Ok();
			case "SnsUnlink": w["sociality"]["link_" + Str(p, "sns")] = ""; return Ok();
			case "UnitCarding": return Carding(Str(p, "mode"), Int(p, "eater"), Ids(Str(p, "feeds")));
			case "UnitEnhance": return UnitEnhance(Int(p, "solid"), Ids(Str(p, "materials")));
			case "UnitEvolve": return UnitEvolve(Int(p, "solid"));
			case "UnitBuild": return UnitBuild(Int(p, "print"));
			case "UnitDiscard": return UnitDiscard(Ids(Str(p, "solids")));
			case "UnitProtect":
				Owned(Int(p, "solid"))["safety_lock"] = Str(p, "safety") == "on";
				return Ok();
			}
			throw new ApiError(404, "unknown api");
		}
	}

	// ---- data fetches ----

	JsonObject Data => w["data"].AsObject();
	JsonObject Units => w["units"].AsObject();
	JsonObject Solids => w["solids"].AsObject();
	JsonArray Decks => w["decks"].AsArray();
	JsonObject Users => w["users"].AsObject();
	JsonObject Marches => w["marches"].AsObject();

	JsonNode Fetch(string data, Dictionary<string, string> p)
	{
		switch (data)
		{
		case "PlayerStatus": return Status();
		case "PlayerSolids": return new JsonObject(Solids.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)Solid(int.Parse(kv.Key)))));
		case "PlayerDecks":
			return new JsonArray(Decks.Select(d => (JsonNode)new JsonArray(d.AsArray().Select(z => (JsonNode)Zenmaroid(z.AsObject())).ToArray())).ToArray());
		case "PlayerPreference": return w["preference"].DeepClone();
		case "PlayerSociality": return w["sociality"].DeepClone();
		case "PlayerPackets":
			var box = w["packets"].DeepClone();
			foreach (var x in box.AsArray()) if ((string)x["article"]["class"] == "unit") x["article"]["unit"] = Unit((int)x["article"]["unit_id"]);
			return box;
		case "PlayerMissions": return w["missions"].DeepClone();
		case "AppDefines": return w["defines"].DeepClone();
		case "FriendUsers": return UserList(w["friends"]);
		case "SearchedUsers": return UserList(w["supporters"]);
		case "FriendRequests": return UserList(w[Str(p, "direction") == "approach" ? "approach" : "receipt"]);
		case "MessageList":
			var messages = w["messages"].AsArray().Where(m => Int(p, "partner") == 0 ? (int)m["sender"]["user_id"] != (int)P["user_id"]
				: (int)m["sender"]["user_id"] == Int(p, "partner") || (int)m["to"] == Int(p, "partner"));
			return new JsonArray(messages.Reverse().Select(m => m.DeepClone()).ToArray());
		case "QuestGroups": return w["quest_groups"].DeepClone();
		case "QuestChallenges":
			var quests = w["quests"].AsObject().Where(kv => (string)kv.Value["group"] == Str(p, "group"));
			return new JsonObject(quests.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)new JsonObject {
				["quest_id"] = int.Parse(kv.Key), ["quest_name"] = kv.Value["quest_name"]?.DeepClone(), ["flavor_text"] = kv.Value["flavor_text"]?.DeepClone(),
				["consume_stamina"] = kv.Value["consume_stamina"]?.DeepClone(), ["is_new"] = kv.Value["cleared"] == null, ["boss"] = Boss(kv.Value), ["assessments"] = kv.Value["assessments"]?.DeepClone() ?? new JsonObject { ["total"] = kv.Value["cleared"]?.DeepClone() ?? "" } })));
		case "AlbumPage":
			var entries = Str(p, "type") == "suit" ? w["suits"].AsArray().Select(Suit).ToList()
				: Units.Where(kv => (string)kv.Value["class_code"] == Str(p, "type")).Select(kv => (JsonNode)Unit(int.Parse(kv.Key))).ToList();
			const int perPage = 32;
			return new JsonObject { ["pageNum"] = Math.Max(1, (entries.Count + perPage - 1) / perPage),
				["entries"] = new JsonArray(entries.Skip(Int(p, "page") * perPage).Take(perPage).ToArray()) };
		case "RankingInfo":
			// Each row is the user's list entry (as UserEntry shows it) with its rank and score.
			var ranks = Data["RankingInfo"]?[Str(p, "genre")]?[Str(p, "range")]?.AsArray() ?? new JsonArray();
			return new JsonArray(ranks.Select(e => {
				var u = Profile((int)e["user_id"]).AsObject();
				u["access_at"] ??= Now;
				u["rank_no"] = e["rank_no"].DeepClone(); u["ranker_score"] = e["ranker_score"].DeepClone();
				return (JsonNode)u; }).ToArray());
		case "RankingRewards":
			return Data["RankingRewards"]?[Str(p, "genre")]?.DeepClone() ?? new JsonObject();
		case "CoinReady":
			// Stamina recovery is on sale only while stamina is below its maximum.
			var ready = Data["CoinReady"].DeepClone();
			ready["use_recovery"] = (int)P["stamina"] < (int)P["stamina_max"];
			return ready;
		case "Drama":
			return new JsonObject { ["script"] = w["dramas"]?[Str(p, "drama")]?.DeepClone() ?? throw new ApiError(404, "no such drama") };
		}
		if (Data[data] == null) throw new ApiError(404, "unknown data " + data);
		return Data[data].DeepClone();
	}

	/// <summary>A complete robot of the album: its body's look plus its four parts (given as unit ids) in zenmaroid form.</summary>
	JsonNode Suit(JsonNode s)
	{
		var suit = s.DeepClone().AsObject();
		var parts = Parts(s["composition"].AsArray());
		foreach (var k in new[] { "unit_id", "rarity_no", "color_code", "graph_overall", "graph_emphasis" }) suit[k] = parts["body"][k].DeepClone();
		suit["composition"] = parts;
		return suit;
	}

	JsonObject Boss(JsonNode quest) => Parts(quest["stages"].AsArray().Last()["enemies"][0].AsArray());

	/// <summary>An enemy given as four unit ids (body, arm1..3) in zenmaroid form.</summary>
	JsonObject Parts(JsonArray ids) =>
		new JsonObject(new[] { "body", "arm1", "arm2", "arm3" }.Zip(ids, (k, id) => KeyValuePair.Create(k, (JsonNode)Unit((int)id))));

	JsonObject Status()
	{
		var s = P.DeepClone().AsObject();
		var lv = w["levels"].AsArray();
		int level = Math.Min((int)P["level"], lv.Count - 1);
		s["relative_exp"] = (int)P["exp"] - (int)lv[level - 1];
		s["relative_next"] = (int)lv[level] - (int)lv[level - 1];
		int lack = (int)P["stamina_max"] - (int)P["stamina"];
		s["stamina_full_at"] = DateTime.Now.AddMinutes(lack * 5).ToString("yyyy-MM-dd HH:mm:ss");
		s["phantom_appear_at"] = DateTime.Today.AddDays(1).AddHours(12).ToString("yyyy-MM-dd HH:mm:ss");
		return s;
	}

	JsonObject Unit(int unitId)
	{
		var u = Units[unitId.ToString()]?.DeepClone().AsObject() ?? throw new ApiError(404, "no such unit " + unitId);
		u["unit_id"] = unitId;
		return u;
	}

	JsonObject Owned(int solidId) => Solids[solidId.ToString()]?.AsObject() ?? throw new ApiError(404, "no such solid " + solidId);

	/// <summary>An owned unit: its catalogue entry plus solid_id, level and lock.</summary>
	JsonObject Solid(int solidId)
	{
		var own = Owned(solidId);
		var u = Unit((int)own["unit_id"]);
		u["solid_id"] = solidId;
		int limit = (int)(u["level_limit"] ?? 10);
		int level = (int)own["level"];
		u["level"] = new JsonObject { ["level_no"] = level, ["level_limit"] = limit, ["relative_exp"] = (int)own["exp"], ["relative_next"] = level < limit ? 100 : 0 };
		u["safety_lock"] = (bool)own["safety_lock"];
		u["has_potential"] = u["evolve_to"] != null;
		u["create_at"] = own["create_at"]?.DeepClone();
		return u;
	}

	JsonObject Zenmaroid(JsonObject ids)
	{
		var z = new JsonObject();
		foreach (var part in new[] { "body", "arm1", "arm2", "arm3" })
			z[part] = ids[part] != null && (int)ids[part] > 0 ? Solid((int)ids[part]) : null;
		return z;
	}

	/// <summary>The quest form of a zenmaroid ("" for an incomplete one, which the quest skips).</summary>
	JsonNode Hero(JsonObject z)
	{
		if (new[] { "body", "arm1", "arm2", "arm3" }.Any(k => z[k] == null)) return "";
		return new JsonObject { ["zenmaroid_name"] = z["body"]["unit_name"].DeepClone(), ["body"] = z["body"].DeepClone(),
			["arms"] = new JsonArray(z["arm1"].DeepClone(), z["arm2"].DeepClone(), z["arm3"].DeepClone()) };
	}

	string Relationship(int userId)
	{
		if (userId == (int)P["user_id"]) return "own";
		if (w["friends"].AsArray().Any(i => (int)i == userId)) return "friend";
		// As GeneralProfile reads them: "favorite" = the player has asked this user, "approached" = this user has asked the player.
		if (w["approach"].AsArray().Any(i => (int)i == userId)) return "favorite";
		if (w["receipt"].AsArray().Any(i => (int)i == userId)) return "approached";
		return "none";
	}

	JsonObject UserEntry(int userId)
	{
		var u = Users[userId.ToString()]?.DeepClone().AsObject() ?? throw new ApiError(404, "no such user " + userId);
		u["user_id"] = userId;
		var f = u["flagship"].AsObject();
		u["flagship"] = new JsonObject(new[] { "body", "arm1", "arm2", "arm3" }.Select(k => KeyValuePair.Create(k, (JsonNode)Unit((int)f[k]))));
		u["relationship"] = Relationship(userId);
		return u;
	}

	JsonArray UserList(JsonNode ids) => new JsonArray(ids.AsArray().Select(i => (JsonNode)UserEntry((int)i)).ToArray());

	JsonNode Profile(int userId)
	{
		// An unknown id answers false (GeneralUserFind shows "not found").
		if (userId != 0 && userId != (int)P["user_id"]) return Users[userId.ToString()] == null ? (JsonNode)false : UserEntry(userId);
		var leader = Zenmaroid(Decks[(int)P["active_deck"]][0].AsObject());
		return new JsonObject { ["user_id"] = (int)P["user_id"], ["nickname"] = P["nickname"]?.DeepClone(), ["level_no"] = (int)P["level"],
			["prof_comment"] = P["prof_comment"]?.DeepClone(), ["flagship"] = leader, ["finish_weapon"] = "arm1", ["relationship"] = "own" };
	}

	// ---- posts ----

	void AdvanceTutorial(string from, string to)
	{
		if ((string)P["tutorial_step"] == from) P["tutorial_step"] = to;
	}

	JsonNode DeckEdit(int deck, int position, string solid)
	{
		if (deck < 0 || deck >= Decks.Count || position < 0 || position >= Decks[deck].AsArray().Count) throw new ApiError(400, "no such deck position");
		var z = Decks[deck][position].AsObject();
		if (int.TryParse(solid, out int id))
		{
			string part = (string)Unit((int)Owned(id)["unit_id"])["class_code"];
			if (z[part] == null && !new[] { "body", "arm1", "arm2", "arm3" }.Contains(part)) throw new ApiError(400, "not a part");
			foreach (var other in Decks[deck].AsArray()) foreach (var k in new[] { "body", "arm1", "arm2", "arm3" })
				if (other[k] != null && (int)other[k] == id) other[k] = 0;
			z[part] = id;
		}
		else z[solid] = 0;
		AdvanceTutorial("Start", "Quest");
		return Ok();
	}

	JsonNode QuestStart(int questId, int supporter, int deck)
	{
		var quest = w["quests"][questId.ToString()] ?? throw new ApiError(404, "no such quest");
		if ((int)P["stamina"] < (int)quest["consume_stamina"]) return Ok("stamina");
		P["stamina"] = (int)P["stamina"] - (int)quest["consume_stamina"];
		int march = (int)w["next_march"];
		w["next_march"] = march + 1;
		Marches[march.ToString()] = new JsonObject { ["quest"] = questId, ["supporter"] = supporter, ["deck"] = deck, ["continues"] = 0 };
		P["marching"] = march;
		return new JsonObject { ["result"] = "ok", ["march"] = march };
	}

	JsonObject MarchBegin(int marchId)
	{
		var m = Marches[marchId.ToString()] ?? throw new ApiError(404, "no such march");
		// The tutorial marches (-1, -2) send no goal: beginning one moves the player past its tutorial step.
		if (marchId == -1) AdvanceTutorial("Quest", "Lottery");
		if (marchId == -2) AdvanceTutorial("Skill", "Fin1");
		var b = w["quests"][((int)m["quest"]).ToString()].DeepClone().AsObject();
		b["march_id"] = marchId;
		// A quest's own "heroes" (part unit ids, as its enemies) stand for the deck: the tutorial marches' fixed team.
		b["heroes"] = b["heroes"] is JsonArray team ? new JsonArray(team.Select(e => Hero(Parts(e.AsArray()))).ToArray())
			: new JsonArray(Decks[(int)m["deck"]].AsArray().Select(z => Hero(Zenmaroid(z.AsObject()))).ToArray());
		b["initial_target"] = w["preference"]["initial_target"].DeepClone();
		int sup = (int)m["supporter"];
		if (Users[sup.ToString()] != null)
		{
			var u = UserEntry(sup);
			b["supporter"] = new JsonObject { ["unit_id"] = u["flagship"]["body"]["unit_id"].DeepClone(), ["body_color"] = u["flagship"]["body"]["color_code"].DeepClone(),
				["attack"] = u["flagship"]["arm1"]["attack"].DeepClone(), ["attack_color"] = u["flagship"]["arm1"]["color_code"].DeepClone(),
				["skill"] = u["flagship"]["body"]["skill"].DeepClone(), ["graphic"] = u["graphic"].DeepClone() };
		}
		else b["supporter"] = "";
		foreach (var stage in b["stages"].AsArray())
			stage["enemies"] = new JsonArray(stage["enemies"].AsArray().Select(e => Hero(Strength(Parts(e.AsArray()), e.AsArray().Count > 4 ? e[4] : null))).ToArray());
		return b;
	}

	// QuestTest: a march in the form of the client's test classes (apitest_lanvobex): boss music and background under those
	// names, each arm's colour and weapon as the number of the client's enum (its JsonUtil reads enums only as numbers).
	static readonly string[] Colors = { "red", "green", "blue", "yellow", "black", "none" };
	static readonly string[] Weapons = { "gatling", "beam", "slash", "missile", "grenade", "ray", "ultima", "cannon", "flare", "blade", "grapple", "lance", "none" };
	static JsonObject QuestTest(JsonObject b)
	{
		b["boss_music"] = b["music_boss"]?.DeepClone();
		b["bg_graphic"] = b["image_sky"]?.DeepClone();
		foreach (var arm in b["heroes"].AsArray().OfType<JsonObject>().SelectMany(h => h["arms"].AsArray()))
		{
			arm["color_code"] = Array.IndexOf(Colors, (string)arm["color_code"]);
			arm["type"] = Array.IndexOf(Weapons, (string)arm["serve_type"]);
		}
		return b;
	}

	/// <summary>An enemy's optional fifth entry sets its body's durability and its arms' attack for that quest.</summary>
	static JsonObject Strength(JsonObject z, JsonNode s)
	{
		if (s?["durability"] != null) z["body"]["durability"] = (int)s["durability"];
		if (s?["attack"] != null) foreach (var k in new[] { "arm1", "arm2", "arm3" }) z[k]["attack"] = (int)s["attack"];
		return z;
	}

	JsonNode MarchUpdate(Dictionary<string, string> p)
	{
		if (!p.ContainsKey("march"))
			return new JsonObject { ["error"] = "", ["coin"] = (int)P["coin"], ["continue_price"] = 1 };
		var m = Marches[Str(p, "march")] ?? throw new ApiError(404, "no such march");
		switch (Str(p, "update"))
		{
		case "continue":
			if ((int)P["coin"] < 1) return new JsonObject { ["error"] = "coin" };
			P["coin"] = (int)P["coin"] - 1;
			m["continues"] = (int)m["continues"] + 1;
			return new JsonObject { ["error"] = "", ["coin"] = (int)P["coin"] };
		case "giveup":
			P["marching"] = 0;
			return new JsonObject { ["error"] = "" };
		case "goal":
			return Goal(m, Int(p, "turn"), Int(p, "combo"), Int(p, "death"));
		}
		throw new ApiError(400, "unknown update");
	}

	JsonNode Goal(JsonNode m, int turn, int combo, int death)
	{
		if ((int)P["marching"] == 0) throw new ApiError(409, "march already ended");
		P["marching"] = 0;
		var quest = w["quests"][((int)m["quest"]).ToString()];
		int gold = 0, exp = (int)quest["exp"];
		var units = new JsonArray();
		// A gold prize carries its amount in "rarity", where the client's QuestStageEnd and QuestMenu read it.
		foreach (var stage in quest["stages"].AsArray())
			foreach (var prize in stage["prizes"].AsArray())
			{
				if ((string)prize["class"] == "gold") gold += (int)prize["rarity"];
				else units.Add(Solid(AddSolid((int)prize["unit_id"])));
			}
		string total = death == 0 && turn <= (int)quest["par_turn"] ? "S" : death == 0 ? "A" : "B";
		quest["cleared"] = total;
		quest["assessments"] = new JsonObject { ["total"] = total, ["turn"] = turn, ["death"] = death, ["combo"] = combo };
		P["gold"] = (int)P["gold"] + gold;
		var growth = GainExp(exp);
		AdvanceTutorial("Quest", "Lottery");
		AdvanceTutorial("Skill", "Fin1");
		var sup = Users[((int)m["supporter"]).ToString()] != null ? UserEntry((int)m["supporter"]) : null;
		var result = new JsonObject {
			["error"] = "", ["quest_category"] = quest["quest_category"].DeepClone(), ["quest_name"] = quest["quest_name"].DeepClone(),
			["boss_name"] = quest["boss_name"].DeepClone(), ["boss_graphic"] = quest["boss_face"].DeepClone(), ["boss_line"] = quest["boss_line"].DeepClone(),
			["rewards"] = new JsonObject { ["units"] = units, ["exp_goal"] = exp, ["gold_stage"] = 0, ["gold_goal"] = gold, ["event_goal"] = "" },
			["assessments"] = new JsonObject { ["total"] = total, ["turn"] = turn, ["combo"] = combo, ["death"] = death },
			["player_growth"] = growth, ["supporter"] = sup, ["close_drama"] = quest["close_drama"]?.DeepClone() };
		m["result"] = result.DeepClone();
		return result;
	}

	/// <summary>Adds experience; on a level-up answers what grew, otherwise null.</summary>
	JsonNode GainExp(int exp)
	{
		P["exp"] = (int)P["exp"] + exp;
		var lv = w["levels"].AsArray();
		int before = (int)P["level"];
		while ((int)P["level"] < lv.Count - 1 && (int)P["exp"] >= (int)lv[(int)P["level"]]) P["level"] = (int)P["level"] + 1;
		int up = (int)P["level"] - before;
		if (up == 0) return null;
		P["stamina_max"] = (int)P["stamina_max"] + up;
		P["stamina"] = (int)P["stamina_max"];
		P["sustainability"] = (int)P["sustainability"] + 2 * up;
		return new JsonObject { ["after_level"] = (int)P["level"], ["stamina_max"] = up, ["sustainability"] = 2 * up, ["generosity"] = 0 };
	}

	int AddSolid(int unitId)
	{
		int id = (int)w["next_solid"];
		w["next_solid"] = id + 1;
		Solids[id.ToString()] = new JsonObject { ["unit_id"] = unitId, ["level"] = 1, ["exp"] = 0, ["safety_lock"] = false, ["create_at"] = Now };
		return id;
	}

	JsonNode FriendEdit(string edit, int peer)
	{
		if (Users[peer.ToString()] == null) throw new ApiError(404, "no such user");
		JsonArray friends = w["friends"].AsArray(), approach = w["approach"].AsArray(), receipt = w["receipt"].AsArray();
		bool Remove(JsonArray a) { var n = a.FirstOrDefault(i => (int)i == peer); if (n == null) return false; a.Remove(n); return true; }
		switch (edit)
		{
		case "request":
			if (friends.Any(i => (int)i == peer)) return Ok("fixed");
			if (Remove(receipt)) { friends.Add(peer); return Ok("ok-friend"); }
			if (friends.Count >= (int)P["generosity"]) return Ok("fullgauge");
			if (!approach.Any(i => (int)i == peer)) approach.Add(peer);
			return Ok();
		case "cancel": return Ok(Remove(approach) ? "ok" : "canceled");
		case "accept":
			if (!Remove(receipt)) return Ok("canceled");
			if (friends.Count >= (int)P["generosity"]) { receipt.Add(peer); return Ok("nospace"); }
			friends.Add(peer);
			return Ok();
		case "reject": Remove(receipt); return Ok();
		case "remove": Remove(friends); return Ok();
		}
		throw new ApiError(400, "unknown edit");
	}

	JsonNode MessageEdit(Dictionary<string, string> p)
	{
		var messages = w["messages"].AsArray();
		if (Str(p, "edit") == "delete")
		{
			var m = messages.FirstOrDefault(x => (string)x["message_id"] == Str(p, "message"));
			if (m != null) messages.Remove(m);
			return Ok();
		}
		int to = Int(p, "edit");
		if (Users[to.ToString()] == null) throw new ApiError(404, "no such user");
		int id = (int)w["next_message"];
		w["next_message"] = id + 1;
		messages.Add(new JsonObject { ["message_id"] = id.ToString(), ["to"] = to, ["body"] = Str(p, "body"), ["create_at"] = Now,
			["sender"] = new JsonObject { ["user_id"] = (int)P["user_id"], ["nickname"] = P["nickname"]?.DeepClone() } });
		return Ok();
	}

	JsonNode CoinUse(string use)
	{
		if ((int)P["coin"] < 1) return Ok("coin");
		switch (use)
		{
		case "recovery": P["stamina"] = Math.Max((int)P["stamina"], (int)P["stamina_max"]); break;
		case "garage": P["garage_space"] = (int)P["garage_space"] + 5; break;
		case "generosity": P["generosity"] = (int)P["generosity"] + 5; break;
		default: throw new ApiError(400, "unknown use");
		}
		P["coin"] = (int)P["coin"] - 1;
		return Ok();
	}

	JsonNode LotteryDraw(int lotteryId, int num)
	{
		var lottery = w["data"]["AppLotteries"].AsObject().Select(kv => kv.Value).FirstOrDefault(l => (int)l["lottery_id"] == lotteryId) ?? throw new ApiError(404, "no such lottery");
		int price = int.Parse((string)lottery["spin_price"]) * num;
		JsonObject wallet = (bool)(lottery["by_coin"] ?? false) ? P : P["lottery_pts"].AsObject();
		string key = wallet == P ? "coin" : lotteryId.ToString();
		if ((int)wallet[key] < price) throw new ApiError(400, "lottery shortage");
		wallet[key] = (int)wallet[key] - price;
		var pool = lottery["pool"].AsArray();
		var treasures = new JsonArray();
		int grade = 0;
		var owned = Solids.Select(kv => (int)kv.Value["unit_id"]).ToHashSet();
		JsonObject Shown(JsonObject u) { u["name"] = u["unit_name"].DeepClone(); u["is_new"] = !owned.Contains((int)u["unit_id"]); return u; }
		JsonObject Won(int unitId) { var s = Shown(Solid(AddSolid(unitId))); owned.Add(unitId); return s; }
		for (int i = 0; i < num; i++)
		{
			// Draws go round the pool in order, so a run is repeatable. An entry is a unit id or a set of
			// four (body, arm1..3); a unit listed in "retries" shows, breaks and gives the better unit.
			int n = (int)w["lottery_count"];
			w["lottery_count"] = n + 1;
			var entry = pool[n % pool.Count];
			JsonObject t, got;
			if (entry is JsonArray set)
			{
				t = new JsonObject(new[] { "body", "arm1", "arm2", "arm3" }.Zip(set, (k, id) => KeyValuePair.Create(k, (JsonNode)Won((int)id))).ToList());
				t["name"] = t["body"]["name"].DeepClone();
				t["is_new"] = t["body"]["is_new"].DeepClone();
				got = t["body"].AsObject();
			}
			else if (lottery["retries"]?[((int)entry).ToString()] is JsonNode better)
			{
				t = Shown(Unit((int)entry));
				t["graph_break"] = "img/break/" + (int)entry + ".png";
				t["retry"] = got = Won((int)better);
			}
			else t = got = Won((int)entry);
			grade = Math.Max(grade, (int)got["rarity_no"]);
			treasures.Add(t);
		}
		AdvanceTutorial("Lottery", "Skill");
		return new JsonObject { ["result"] = "ok", ["shutter_grade"] = grade, ["treasures"] = treasures };
	}

	JsonNode LoginCheck()
	{
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		if ((string)P["last_login"] == today) return null;
		P["last_login"] = today;
		var rewards = w["login_rewards"].AsArray();
		int checks = (int)P["login_checks"] % rewards.Count + 1;
		P["login_checks"] = checks;
		AddPacket(rewards[checks - 1], "ログインボーナス");
		return new JsonObject { ["checks"] = checks, ["rewards"] = rewards.DeepClone() };
	}

	JsonNode MissionHonor(string missionId)
	{
		var mission = w["missions"].AsObject().SelectMany(g => g.Value.AsArray()).FirstOrDefault(x => (string)x["mission_id"] == missionId) ?? throw new ApiError(404, "no such mission");
		if ((int)mission["state"] != 1) return Ok("not_accomplished");
		mission["state"] = 2;
		AddPacket(mission["reward"], (string)mission["mission_name"]);
		return Ok();
	}

	void AddPacket(JsonNode prize, string reason)
	{
		int id = (int)w["next_packet"];
		w["next_packet"] = id + 1;
		var article = prize.DeepClone().AsObject();
		if ((string)article["class"] == "unit") article["unit"] = Unit((int)article["unit_id"]);
		w["packets"].AsArray().Add(new JsonObject { ["packet_id"] = id, ["reason_text"] = reason, ["article"] = article,
			["expire_at"] = DateTime.Today.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss") });
	}

	JsonNode PacketReceive(string packetId)
	{
		var packets = w["packets"].AsArray();
		var list = packets.Where(x => packetId == "" || packetId == "0" || packetId == "-1" || ((int)x["packet_id"]).ToString() == packetId).ToList();
		foreach (var packet in list)
		{
			var article = packet["article"];
			string cls = (string)article["class"];
			int num = (int)(article["num"] ?? 1);
			if (cls == "unit")
			{
				if (Solids.Count >= (int)P["garage_space"]) return Ok("garage_full");
				AddSolid((int)article["unit_id"]);
			}
			else if (cls == "coin" || cls == "gold") P[cls] = (int)P[cls] + num;
			else if (cls.StartsWith("lottery")) P["lottery_pts"][cls.Substring(7)] = (int)P["lottery_pts"][cls.Substring(7)] + num;
			else if (cls == "garage") P["garage_space"] = (int)P["garage_space"] + num;
			packets.Remove(packet);
		}
		return Ok();
	}

	static int[] Ids(string csv) => csv.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

	int FeedExp(int[] feeds) => feeds.Sum(id => 20 * (int)Unit((int)Owned(id)["unit_id"])["rarity_no"]);

	JsonNode Carding(string mode, int eater, int[] feeds)
	{
		switch (mode)
		{
		case "enhance": return new JsonObject { ["exp"] = FeedExp(feeds), ["cost"] = 100 * feeds.Length };
		case "discard": return new JsonObject { ["exp"] = 0, ["cost"] = feeds.Sum(id => 50 * (int)Unit((int)Owned(id)["unit_id"])["rarity_no"]) };
		case "evolve":
		case "build":
			var u = Unit((int)Owned(eater)["unit_id"]);
			var recipe = u["recipe"]?.AsArray() ?? new JsonArray();
			var free = Solids.Select(kv => int.Parse(kv.Key)).Where(id => id != eater && !Assigned(id)).ToList();
			var slots = new JsonArray();
			foreach (var need in recipe)
			{
				int found = free.FirstOrDefault(id => (int)Owned(id)["unit_id"] == (int)need);
				free.Remove(found);
				var slot = Unit((int)need);
				slot["solid_id"] = found == 0 ? null : found;
				slots.Add(slot);
			}
			return new JsonObject { ["recipe"] = slots, ["cost"] = (int)(u["craft_cost"] ?? 0) };
		}
		throw new ApiError(400, "unknown mode");
	}

	bool Assigned(int solidId) => Decks.Any(d => d.AsArray().Any(z => new[] { "body", "arm1", "arm2", "arm3" }.Any(k => z[k] != null && (int)z[k] == solidId)));

	void Pay(int gold)
	{
		if ((int)P["gold"] < gold) throw new ApiError(400, "not enough gold");
		P["gold"] = (int)P["gold"] - gold;
	}

	void Consume(IEnumerable<int> ids)
	{
		foreach (int id in ids)
		{
			if (Assigned(id) || (bool)Owned(id)["safety_lock"]) throw new ApiError(400, "unit in use or locked");
			Solids.Remove(id.ToString());
		}
	}

	JsonNode UnitEnhance(int solid, int[] materials)
	{
		var own = Owned(solid);
		Pay(100 * materials.Length);
		int exp = (int)own["exp"] + FeedExp(materials);
		Consume(materials);
		int limit = (int)(Unit((int)own["unit_id"])["level_limit"] ?? 10);
		while (exp >= 100 && (int)own["level"] < limit) { exp -= 100; own["level"] = (int)own["level"] + 1; }
		own["exp"] = (int)own["level"] < limit ? exp : 0;
		return Ok(materials.Length >= 3 ? "happy" : "ok");
	}

	JsonNode Craft(int source, bool keepSource)
	{
		var c = Carding("build", source, Array.Empty<int>());
		if (c["recipe"].AsArray().Any(s => s["solid_id"] == null)) return Ok("material");
		Pay((int)c["cost"]);
		Consume(c["recipe"].AsArray().Select(s => (int)s["solid_id"]).ToList());
		var u = Unit((int)Owned(source)["unit_id"]);
		int made = (int)(u["evolve_to"] ?? u["build_to"]);
		bool isNew = !Solids.Any(kv => (int)kv.Value["unit_id"] == made);
		if (!keepSource) Consume(new[] { source });
		int id = AddSolid(made);
		return new JsonObject { ["result"] = "ok", ["craft_id"] = id, ["is_new"] = isNew };
	}

	JsonNode UnitEvolve(int solid) => Craft(solid, false);
	JsonNode UnitBuild(int print) => Craft(print, false);

	JsonNode UnitDiscard(int[] solids)
	{
		int gold = solids.Sum(id => 50 * (int)Unit((int)Owned(id)["unit_id"])["rarity_no"]);
		Consume(solids);
		P["gold"] = (int)P["gold"] + gold;
		return Ok();
	}
}
