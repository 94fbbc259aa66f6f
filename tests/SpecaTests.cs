// Every spell card: each character's card cast in a battle on the BattleTest stage, in rounds of twelve
// characters (six a team); the runner casts each party's leader card, then its fellow's, as PlayerController does (full
// power, targets by SpecaBehaviour.FilterSpecaTargets) with the enemies gathered in the card's area and the allies beside
// the caster, and logs what the card did: "speca NAME (EFFECT): targets, hp changes, buffs, summons". Each plays to its
// end without an exception and does its effect to its targets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SpecaTests
{
	[Fact]
	public void EveryCharactersSpellCardPlaysToItsEndOnItsTargets()
	{
		string output = CastAll();
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("is not found", output);	// every effect names a coroutine of SpecaEffects
		var lines = output.Split('\n');
		foreach (var card in Cards()) {
			string name = card.GetProperty("specaName").GetString(), type = card.TryGetProperty("effectType", out var t) ? t.GetString() : "None";
			string line = lines.FirstOrDefault(l => l.StartsWith("speca " + name + " (")) ?? "speca " + name + ": not cast";
			Assert.Matches(" \\(\\w+\\): done in ", line);
			// the targets' health, buffs or place changed, or something summoned came on the field
			string evidence = type == "Damage" ? " hp -" : type == "Heal" ? " hp +" : type == "Summon" ? ", summons " : type == "None" ? "" : " buffs | moved";
			Assert.Matches(evidence, line);
		}
		// what they left acts: knives fly at the enemies, dolls shoot, poison and explode, the fireball falls, the cold
		// slows, Tewi comes out of her hole
		Assert.Matches("「紅茶の用意」 summons after 7 s: [0-4] of 5 left, attacked", output);
		Assert.Contains("「七色の人形」 summons after 7 s: 1 of 1 left, attacked", output);
		Assert.Matches("「イントゥデリリウム」 summons after 7 s: 1 of 1 left, Party \\d hp -\\d+ buffs DamageOverTime", output);
		Assert.Contains("「アーティフルサクリファイス」 summons after 7 s: 0 of 1", output);
		Assert.Contains("「百万同一鬼」 summons after 7 s: 0 of 1", output);
		Assert.Matches("「コールドスナップ」 summons after 7 s: 1 of 1 left, .*SpeedBonus", output);
		Assert.Contains("「フラスターエスケープ」 summons after 7 s: 0 of 1", output);
		// Eight cards leave summons, and each of them has to log "gone".
		Assert.Equal(8, output.Split(" summons gone after ").Length - 1); // and all leave in their time: none stays
	}

	// the DataLoader objects, then a BattleTest stage a round with the round's twelve characters
	static string CastAll()
	{
		var log = new StringWriter();
		var console = Console.Out;
		using var player = new Player();
		// This is taken before try and released in finally, and it pairs with the lock in
		// Player.Save.
		Monitor.Enter(typeof(SaveData)); // the game's save data is static: other tests write players' saves through it
		string home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", player.Home);
		// Everything written to the console during the casts is collected into log and returned.
		Console.SetOut(log);
		try {
			SaveData.ForceReload();
			Engine.ResourceRoot = Path.Combine(Player.Root(), "src", "Resources");
			new Host.Session(new[] { "DataLoader" });
			var all = SpecaRunner.AllCards();
			for (int round = 0; round * 12 < all.Count; round++) {
				// A round takes the next twelve cards and tops up from the start. With 30 cards,
				// round 2 takes cards 24 to 29, then cards 0 to 5.
				var members = all.Skip(round * 12).Take(12).Concat(all).Take(12).ToArray(); // the last round filled up with cards already cast
				var config = BattleConfig.Instance;
				config.SelectedScenario = 5; // past the story's last: no cutscene stops the casts
				config.SetTeamMembers(0, members.Take(6).ToArray());
				config.SetTeamMembers(1, members.Skip(6).ToArray());
				config.SetOwnerTeam(0);
				Application.LoadLevel("BattleTest");
				Engine.Step();
				var runner = new GameObject("Speca Runner").AddComponent<SpecaRunner>();
				// Only the new cards are cast, so padding cards are not cast twice. For 30 cards,
				// round 2 casts 6.
				runner.cards = Math.Min(12, all.Count - round * 12);
				// The loop stops after 27000 frames, so a runner that never finishes cannot hang
				// the test.
				for (int frame = 0; !runner.finished && frame < 30 * 900; frame++)
					Engine.Step();
			}
		}
		finally {
			Console.SetOut(console);
			// Engine.Reset runs even on failure, so the next engine test starts clean.
			Engine.Reset();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
			Monitor.Exit(typeof(SaveData));
		}
		return log.ToString();
	}

	static JsonElement[] Cards()
	{
		var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(Player.Root(), "src/Resources/Data/characters.txt")));
		// Only statuses that carry a speca are counted as cards.
		return data.RootElement.EnumerateArray().SelectMany(c => c.GetProperty("status").EnumerateArray())
			.Where(s => s.TryGetProperty("speca", out _)).Select(s => s.GetProperty("speca")).ToArray();
	}
}

	public class SpecaRunner : MonoBehaviour
	{
		public int cards;
		public bool finished;
		public float summonTime = 7;

		internal static List<CharStatus> AllCards()
		{
			var db = ((CharDBHolder)FindObjectOfType(typeof(CharDBHolder))).database;
			return db.data.Where(b => b.charStatus != null).SelectMany(b => b.charStatus).Where(s => s.speca != null).ToList();
		}

		IEnumerator Start()
		{
			var gman = (GameManager)FindObjectOfType(typeof(GameManager));
			// The casts wait until five seconds of battle time have passed.
			while (BattleTime.time < 5f)
				yield return null;
			var enemy = (EnemyController)FindObjectOfType(typeof(EnemyController));
			if (enemy) Destroy(enemy.gameObject); // the AI would cast and move the parties on its own
			// Ordering by teamID*3+partyID puts team 0's parties before team 1's. Card i is then
			// cast by party i/2, following the order of the team members.
			var parties = gman.GetComponentsInChildren<PartyBehaviour>().OrderBy(p => p.teamID * 3 + p.partyID).ToArray();
			for (int i = 0; i < cards; i++) {
				var caster = parties[i / 2];
				// On odd cards the party switches to its other character, so that the fellow's
				// card is cast.
				if (i % 2 == 1) {
					Clear(gman);
					yield return null;
					caster.SwitchLeaderChar();
					yield return null;
				}
				yield return StartCoroutine(Cast(gman, caster, parties));
			}
			Debug.Log("speca: round of " + cards + " cards done");
			finished = true;
		}

		// no buffs, everyone back on the field with 70% health (room for a heal)
		static void Clear(GameManager gman)
		{
			foreach (var p in gman.GetComponentsInChildren<PartyBehaviour>()) {
				foreach (var b in p.GetComponents<BuffEffect>())
					b.Dismiss();
				// A dead party is revived before SetHP so that the 70% takes effect.
				if (p.isDead) p.Revive(p.status.hp);
				p.SetHP(p.status.hp * 0.7f);
			}
		}

		IEnumerator Cast(GameManager gman, PartyBehaviour caster, PartyBehaviour[] parties)
		{
			Clear(gman);
			yield return null;
			var speca = caster.speca;
			var area = speca.area;
			// Team 0 stands at x -4 and aims toward +x, and team 1 mirrors this.
			float side = caster.teamID == 0 ? -1 : 1;
			Vector3 dir = Vector3.right * -side, across = Vector3.forward, at = Vector3.right * side * 4;
			// EnemySide cards get their enemies 10 ahead. Others place them at the area's offset,
			// but at least 2 ahead, so they do not stand on the caster. For example, team 0 with
			// offset 8 puts them at x 4.
			Vector3 target = area.form == SpecaBehaviour.AreaType.Form.EnemySide ? at + dir * 10 : at + dir * Mathf.Max(area.offset, 2);
			caster.JumpTo(at);
			int e = 0, f = 0;
			foreach (var p in parties.Where(p => p != caster))
				if (p.teamID != caster.teamID) p.JumpTo(target + across * 0.6f * (e++ - 1));
				else p.JumpTo(at + across * (f++ == 0 ? 1.5f : -1.5f));
			if (speca.filter == SpecaBehaviour.FilterType.DeadAlly) // a fallen ally to bring back
				parties.First(p => p != caster && p.teamID == caster.teamID).Die();
			if (speca.effectType == SpecaBehaviour.EffectType.Dispel || speca.effectType == SpecaBehaviour.EffectType.Purify)
				foreach (var p in parties) // something to take away: the enemies' buffs, the allies' debuffs
					if ((p.teamID == caster.teamID) == (speca.effectType == SpecaBehaviour.EffectType.Purify))
						p.AddBuff(BuffEffect.Type.AttackBonus, p.teamID == caster.teamID ? -10 : 10, 30, null,
							p.teamID == caster.teamID ? BuffEffect.CasterType.Enemy : BuffEffect.CasterType.Ally);
			yield return null;
			yield return null;

			// Giving power and cancelling the timer lets the card be cast at full power at once.
			gman.AddSpecaPower(caster.teamID, 12);
			caster.CancelSpecaTimer(0);
			var targets = SpecaBehaviour.FilterSpecaTargets(speca, caster, gman.GetComponentsInChildren<BattleActor>(), dir, area.offset);
			// Snapshots taken before the cast are what the log's changes are measured against.
			var hp = parties.ToDictionary(p => p, p => p.currentHP);
			var pos = parties.ToDictionary(p => p, p => p.position1);
			var buffs = parties.ToDictionary(p => p, p => Buffs(p));
			var creatures = Summons();
			float start = Time.time;
			gman.InvokeSpeca(caster, targets, dir);
			yield return null;
			// seen starts with the summons already present, so any increase counts only this
			// card's summons, including ones that vanish during the cut-in.
			var seen = new HashSet<Component>(creatures);
			// A cut-in still running after 20 seconds is logged rather than waited for.
			while (gman.isPlayingCutin && Time.time - start < 20) {
				seen.UnionWith(Summons());
				yield return null;
			}
			string done = gman.isPlayingCutin ? "still playing after 20 s" : "done in " + (Time.time - start).ToString("0.0") + " s";
			Func<PartyBehaviour, bool> moved = p => (p.position1 - pos[p]).magnitude > 1;
			string changes = string.Join(", ", parties.Where(p => p.currentHP != hp[p] || Buffs(p) != buffs[p] || moved(p))
				.Select(p => p.name + (p.currentHP != hp[p] ? " hp " + (p.currentHP - hp[p]).ToString("+0;-0;0") : "")
					+ (Buffs(p) != buffs[p] ? " buffs " + Buffs(p) : "") + (moved(p) ? " moved" : "")));
			Debug.Log("speca " + speca.specaName + " (" + speca.effect + "): " + done + ", targets " + targets.Length
				+ (changes.Length > 0 ? ", " + changes : "") + (seen.Count > creatures.Length ? ", summons " + (seen.Count - creatures.Length) : ""));
			var made = seen.Except(creatures).ToArray();
			if (made.Length > 0) {
				var enemies = parties.Where(p => p.teamID != caster.teamID).ToArray();
				// A destroyed Unity object tests false, so this keeps only the summons still
				// present.
				var left = made.Where(m => m).ToArray();
				if (left.Length > 0) { // the enemies come up in front of what the card left
					// The centre of what remains, 2 further along the aim.
					Vector3 centre = left.Aggregate(Vector3.zero, (v, m) => v + m.transform.position) / left.Length + dir * 2;
					e = 0;
					foreach (var p in enemies)
						p.JumpTo(centre + across * 0.6f * (e++ - 1));
				}
				hp = enemies.ToDictionary(p => p, p => p.currentHP);
				buffs = enemies.ToDictionary(p => p, p => Buffs(p));
				// Stopping every party from attacking means any change to the enemies comes from
				// the summons, and DontMove keeps the enemies in front of them.
				foreach (var p in parties) // only what the card left fights now
					p.AddBuff(BuffEffect.Type.DontAttack, 0, summonTime, null, BuffEffect.CasterType.Fixed);
				foreach (var p in enemies)
					p.AddBuff(BuffEffect.Type.DontMove, 0, summonTime, null, BuffEffect.CasterType.Fixed);
				start = Time.time;
				bool attacked = false;
				while (Time.time - start < summonTime) {
					attacked |= made.OfType<CreatureBehaviour>().Any(c => c && c.isAttacking);
					yield return null;
				}
				Debug.Log("speca " + speca.specaName + " summons after " + summonTime + " s: " + made.Count(m => m) + " of " + made.Length + " left, "
					+ (attacked ? "attacked, " : "")
					+ string.Join(", ", enemies.Where(p => p.currentHP != hp[p] || Buffs(p) != buffs[p])
						.Select(p => p.name + " hp " + (p.currentHP - hp[p]).ToString("+0;-0;0") + " buffs " + Buffs(p))));
				// Waiting stops at 60 seconds, so a summon that stays is logged as "still there"
				// instead of hanging the test.
				while (made.Any(m => m) && Time.time - start < 60) // their time is up, or they did their work
					yield return null;
				Debug.Log("speca " + speca.specaName + " summons " + (made.Any(m => m) ? "still there" : "gone") + " after " + (Time.time - start).ToString("0") + " s");
			}
		}

		static string Buffs(BattleActor a)
		{
			// Sorting makes the same set of buffs give the same string, so the comparisons above
			// hold.
			string list = string.Join("+", a.GetComponents<BuffEffect>().Select(b => b.type.ToString()).OrderBy(t => t));
			return list.Length > 0 ? list : "none";
		}

		static Component[] Summons()
		{
			return FindObjectsOfType(typeof(CreatureBehaviour)).Concat(FindObjectsOfType(typeof(TrapObjectBehaviour))).Cast<Component>().ToArray();
		}
	}
