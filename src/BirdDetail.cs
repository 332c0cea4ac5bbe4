/*
 * Keeps an in-memory catalogue of bird descriptions and returns one entry per lookup. Each key is
 * a scientific name joined with underscores, plus a suffix. The constructor creates the empty
 * outer table, Start fills it once through SetExp, and Detail reads from it, so lookups made
 * before Start has run find nothing and return null. Each entry is itself a Hashtable with the
 * string keys "Name", "Sci" and "Exp", whose values callers get back as object and must cast.
 * Nothing here removes or changes entries after they are added.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BirdDetail : MonoBehaviour
{
		/// <summary>
		/// Outer table from entry key to that bird's inner Hashtable. It is private and of type
		/// Hashtable, so Unity does not serialize it. Its contents exist only after SetExp runs at
		/// runtime, never in the Inspector or in saved scene data.
		/// </summary>
		Hashtable exps;

		/// <summary>
		/// Creating the table here rather than in Start means Detail on a fresh component returns
		/// null for any key instead of throwing a NullReferenceException.
		/// </summary>
		public BirdDetail()
		{
				exps = new Hashtable ();
		}

		// Use this for initialization
		public virtual void Start ()
		{
				// Filling happens once, when Unity calls Start before the first Update. An
				// override of Start that skips this call leaves the table empty. Calling SetExp a
				// second time throws, because Hashtable.Add rejects the keys already present.
				SetExp ();
		}
	
		// Update is called once per frame
		public virtual void Update ()
		{
		
		}

		/// <summary>
		/// Looks up the entry by exact, case-sensitive key. The Hashtable indexer yields null for
		/// an absent key, and casting null to Hashtable is allowed. So Detail("Passer_montanus")
		/// returns null, while Detail("Passer_montanus_C") returns the table whose "Sci" value is
		/// "Passer montanus". A null argument makes the indexer throw ArgumentNullException. The
		/// returned table is the stored instance, so a caller that changes it changes what later
		/// calls see.
		/// </summary>
		public virtual Hashtable Detail (string bird)
		{
				return (Hashtable)(exps [bird]);
		}

		/// <summary>
		/// Adds every entry in a fixed order. Keys ending in _M and _F come in pairs whose Name
		/// values carry a parenthesized marker and whose Sci values match; _C keys stand alone, and
		/// one _R key shares its Sci value with a _C key. A repeated key anywhere in this method
		/// makes Add throw an ArgumentException, which stops the remaining entries from being
		/// added.
		/// </summary>
		public virtual void SetExp ()
		{
				// Shape shared by every entry: "Name" holds a name, "Sci" the scientific name, and
				// "Exp" the description text. These keys are exact string literals, so a lookup
				// with "name" or "exp" finds nothing.
				exps.Add ("Passer_montanus_C", new Hashtable {
						{"Name",	"スズメ"},
						{"Sci",		"Passer montanus"},
						{"Exp", 	"もっとも身近な小鳥。モフモフ。"},
				});
				// Dropping the suffix from "Passer_rutilans_M" and turning underscores into spaces
				// gives its Sci value "Passer rutilans". Most keys follow this pattern, but the
				// Sci value is stored separately and is the value Detail hands back.
				exps.Add ("Passer_rutilans_M", new Hashtable {
						{"Name",	"ニュウナイスズメ（オス）"},
						{"Sci",		"Passer rutilans"},
						{"Exp", 	"山里にいるちょっと小さなスズメ。遠目では見分けがつきにくい。"},
				});
				exps.Add ("Passer_rutilans_F", new Hashtable {
						{"Name",	"ニュウナイスズメ（メス）"},
						{"Sci",		"Passer rutilans"},
						{"Exp", 	"山里にいるちょっと小さなスズメ。オスにはない白いまゆ毛がポイント。"},
				});
				exps.Add ("Sturnus_cineraceus_M", new Hashtable {
						{"Name",	"ムクドリ（オス）"},
						{"Sci",		"Sturnus cineraceus"},
						{"Exp", 	"街中の並木に大量発生中。スズメとは仲が良いらしい。"},
				});
				exps.Add ("Sturnus_cineraceus_F", new Hashtable {
						{"Name",	"ムクドリ（メス）"},
						{"Sci",		"Sturnus cineraceus"},
						{"Exp", 	"街中の並木に大量発生中。スズメとは仲が良いらしい。メスはオスより茶色い。"},
				});
				exps.Add ("Hypsipetes_amaurotis_C", new Hashtable {
						{"Name",	"ヒヨドリ"},
						{"Sci",		"Hypsipetes amaurotis"},
						{"Exp", 	"ヒーヨヒーヨ鳴くよ。よく見かける鳥だけど日本以外にはあまりいない。"},
				});
				exps.Add ("Parus_minor_M", new Hashtable {
						{"Name",	"シジュウカラ（オス）"},
						{"Sci",		"Parus minor"},
						{"Exp", 	"庭の巣箱にもよくやってくる長いネクタイをした小鳥。オスは太いネクタイをしているよ。"},
				});
				exps.Add ("Parus_minor_F", new Hashtable {
						{"Name",	"シジュウカラ（メス）"},
						{"Sci",		"Parus minor"},
						{"Exp", 	"庭の巣箱にもよくやってくる長いネクタイをした小鳥。メスのネクタイはちょっと細め。"},
				});
				exps.Add ("Poecile_montanus_C", new Hashtable {
						{"Name",	"コガラ"},
						{"Sci",		"Poecile montanus"},
						{"Exp", 	"森の中に住む小さめのカラの仲間。短いネクタイをしているぞ。"},
				});
				exps.Add ("Poecile_varius_varius_C", new Hashtable {
						{"Name",	"ヤマガラ"},
						{"Sci",		"Poecile varius varius"},
						{"Exp", 	"人懐っこいカラフルなカラの仲間。昔はペットとして芸を覚えさせることもあった。"},
				});
				exps.Add ("Poecile_varius_owstoni_C", new Hashtable {
						{"Name",	"オーストンヤマガラ"},
						{"Sci",		"Poecile varius owstoni"},
						{"Exp", 	"伊豆諸島にいるヤマガラの亜種。赤い。"},
				});
				exps.Add ("Zosterops_japonicus_C", new Hashtable {
						{"Name",	"メジロ"},
						{"Sci",		"Zosterops japonicus"},
						{"Exp", 	"ウグイス色のイメージのせいでウグイスによく間違われてしまう。目のまわりが白いぞ。"},
				});
				exps.Add ("Troglodytes_troglodytes_C", new Hashtable {
						{"Name",	"ミソサザイ"},
						{"Sci",		"Troglodytes troglodytes"},
						{"Exp", 	"日本でもっとも小さな鳥の一つ。でも鳴き声はとても大きい。『鳥の王様』と呼ばれることもあるよ。"},
				});
				exps.Add ("Motacilla_cinerea_M", new Hashtable {
						{"Name",	"キセキレイ（オス）"},
						{"Sci",		"Motacilla cinerea"},
						{"Exp", 	"山あいの水辺で見かける黄色が鮮やかなセキレイだ。"},
				});
				// The _M and _F entries of a pair may carry identical Exp text, as these two do,
				// or different text, as the Sturnus pair above does. Each entry is a separate
				// table, so editing one leaves the other unchanged.
				exps.Add ("Motacilla_cinerea_F", new Hashtable {
						{"Name",	"キセキレイ（メス）"},
						{"Sci",		"Motacilla cinerea"},
						{"Exp", 	"山あいの水辺で見かける黄色が鮮やかなセキレイだ。"},
				});
				exps.Add ("Motacilla_alba_lugens_M", new Hashtable {
						{"Name",	"ハクセキレイ（オス）"},
						{"Sci",		"Motacilla alba lugens"},
						{"Exp", 	"ただいま日本中に勢力拡大中。街中でも良く見かける。"},
				});
				exps.Add ("Motacilla_alba_lugens_F", new Hashtable {
						{"Name",	"ハクセキレイ（メス）"},
						{"Sci",		"Motacilla alba lugens"},
						{"Exp", 	"ただいま日本中に勢力拡大中。街中でも良く見かける。"},
				});
				// Three-part keys keep all three words in Sci, so "Motacilla_alba_leucopsis_M"
				// maps to "Motacilla alba leucopsis".
				exps.Add ("Motacilla_alba_leucopsis_M", new Hashtable {
						{"Name",	"ホオジロハクセキレイ（オス）"},
						{"Sci",		"Motacilla alba leucopsis"},
						{"Exp", 	"顔の白いハクセキレイの亜種。ずいぶんと印象が違う。"},
				});
				exps.Add ("Motacilla_alba_leucopsis_F", new Hashtable {
						{"Name",	"ホオジロハクセキレイ（メス）"},
						{"Sci",		"Motacilla alba leucopsis"},
						{"Exp", 	"顔の白いハクセキレイの亜種。ずいぶんと印象が違う。"},
				});
				exps.Add ("Motacilla_grandis_C", new Hashtable {
						{"Name",	"セグロセキレイ"},
						{"Sci",		"Motacilla grandis"},
						{"Exp", 	"このところハクセキレイにおされ気味。飛び立つときのコントラストが目を引く。水辺に多いぞ。"},
				});
				exps.Add ("Ficedula_narcissina_M", new Hashtable {
						{"Name",	"キビタキ（オス）"},
						{"Sci",		"Ficedula narcissina"},
						{"Exp", 	"きれいな黄色と黒がとてもよく目立つ。フライングキャッチが得意。"},
				});
				exps.Add ("Ficedula_narcissina_F", new Hashtable {
						{"Name",	"キビタキ（メス）"},
						{"Sci",		"Ficedula narcissina"},
						{"Exp", 	"オスに比べるととても地味。フライングキャッチが得意。"},
				});
				exps.Add ("Turdus_chrysolaus_M", new Hashtable {
						{"Name",	"アカハラ（オス）"},
						{"Sci",		"Turdus chrysolaus"},
						{"Exp", 	"うす暗ーいところが大好き。オスの顔はちょっと黒い。"},
				});
				exps.Add ("Turdus_chrysolaus_F", new Hashtable {
						{"Name",	"アカハラ（メス）"},
						{"Sci",		"Turdus chrysolaus"},
						{"Exp", 	"うす暗ーいところが大好き。オスよりちょっとだけ赤が薄い。"},
				});
				exps.Add ("Luscinia_akahige_M", new Hashtable {
						{"Name",	"コマドリ（オス）"},
						{"Sci",		"Luscinia akahige"},
						{"Exp", 	"オレンジ色の顔が鮮やかな小鳥。馬のいななきのような声でさえずるぞ。コマドリのコマは、馬って意味なんだ。"},
				});
				exps.Add ("Luscinia_akahige_F", new Hashtable {
						{"Name",	"コマドリ（メス）"},
						{"Sci",		"Luscinia akahige"},
						{"Exp", 	"オスに比べると、少しぼんやりしたオレンジ色をしている。とっても働き者。"},
				});
				exps.Add ("Tarsiger_cyanurus_M", new Hashtable {
						{"Name",	"ルリビタキ（オス）"},
						{"Sci",		"Tarsiger cyanurus"},
						{"Exp", 	"白いまゆ毛がキリッ。青・白・オレンジがとても映える。"},
				});
				exps.Add ("Tarsiger_cyanurus_F", new Hashtable {
						{"Name",	"ルリビタキ（メス）"},
						{"Sci",		"Tarsiger cyanurus"},
						{"Exp", 	"メスはしっぽだけに青みがあるよ。"},
				});
				exps.Add ("Luscinia_cyane_M", new Hashtable {
						{"Name",	"コルリ（オス）"},
						{"Sci",		"Luscinia cyane"},
						{"Exp", 	"青色がとってもきれい。なかなかお目にかかれないぞ。"},
				});
				exps.Add ("Luscinia_cyane_F", new Hashtable {
						{"Name",	"コルリ（メス）"},
						{"Sci",		"Luscinia cyane"},
						{"Exp", 	"しっぽがほんのり青いけど、オスに比べてパッとしない。"},
				});
				exps.Add ("Cyanoptila_cyanomelana_M", new Hashtable {
						{"Name",	"オオルリ（オス）"},
						{"Sci",		"Cyanoptila cyanomelana"},
						{"Exp", 	"色もきれいだけど鳴き声も美しいよ。日本三鳴鳥の一つ。"},
				});
				exps.Add ("Cyanoptila_cyanomelana_F", new Hashtable {
						{"Name",	"オオルリ（メス）"},
						{"Sci",		"Cyanoptila cyanomelana"},
						{"Exp", 	"メスは地味だけど、しっぽに赤みがある。メスもさえずることがあるよ。"},
				});
				exps.Add ("Alauda_arvensis_C", new Hashtable {
						{"Name",	"ヒバリ"},
						{"Sci",		"Alauda arvensis"},
						{"Exp", 	"ピーチクパーと鳴きながら、とても高いところまで上昇するぞ。"},
				});
				exps.Add ("Emberiza_fucata_M", new Hashtable {
						{"Name",	"ホオアカ（オス）"},
						{"Sci",		"Emberiza fucata"},
						{"Exp", 	"ほっぺが赤いからホオアカ。歌舞伎役者のような顔の模様をしている。"},
				});
				exps.Add ("Emberiza_fucata_F", new Hashtable {
						{"Name",	"ホオアカ（メス）"},
						{"Sci",		"Emberiza fucata"},
						{"Exp", 	"ほっぺが赤いからホオアカ。顔の模様はオスほどはっきりしない。"},
				});
				exps.Add ("Emberiza_cioides_M", new Hashtable {
						{"Name",	"ホオジロ（オス）"},
						{"Sci",		"Emberiza cioides"},
						{"Exp", 	"ほっぺが白いからホオジロ。オスは目の周りが黒い。"},
				});
				exps.Add ("Emberiza_cioides_F", new Hashtable {
						{"Name",	"ホオジロ（メス）"},
						{"Sci",		"Emberiza cioides"},
						{"Exp", 	"ほっぺが白いからホオジロ。メスは目の周りがこげ茶色をしている。"},
				});
				// These two keys include griseiventris, while their Sci value is the two-word
				// "Pyrrhula pyrrhula", so Sci cannot be rebuilt from the key for every entry.
				exps.Add ("Pyrrhula_pyrrhula_griseiventris_M", new Hashtable {
						{"Name",	"ウソ（オス）"},
						{"Sci",		"Pyrrhula pyrrhula"},
						{"Exp", 	"名前でちょっと損をしている赤いノドが美しい鳥。鳴き声は口笛のよう。"},
				});
				exps.Add ("Pyrrhula_pyrrhula_griseiventris_F", new Hashtable {
						{"Name",	"ウソ（メス）"},
						{"Sci",		"Pyrrhula pyrrhula"},
						{"Exp", 	"ウソはダーウィンで有名なフィンチの仲間だ。鳴き声は口笛のよう。"},
				});
				exps.Add ("Pyrrhula_pyrrhula_cassinii_M", new Hashtable {
						{"Name",	"ベニバラウソ（オス）"},
						{"Sci",		"Pyrrhula pyrrhula cassinii"},
						{"Exp", 	"お腹が真っ赤なウソの亜種。オスもメスも、しっぽの裏には白い部分があるぞ。"},
				});
				exps.Add ("Pyrrhula_pyrrhula_cassinii_F", new Hashtable {
						{"Name",	"ベニバラウソ（メス）"},
						{"Sci",		"Pyrrhula pyrrhula cassinii"},
						{"Exp", 	"しっぽの裏の白い部分があればベニバラウソのメスだ。分かりにくい。"},
				});
				exps.Add ("Aegithalos_caudatus_C", new Hashtable {
						{"Name",	"エナガ"},
						{"Sci",		"Aegithalos caudatus"},
						{"Exp", 	"体はちっちゃいけれどしっぽがとても長い、わたぼうしみたいなフワフワの小鳥。とっても身軽。"},
				});
				exps.Add ("Cyanopica_cyanus_C", new Hashtable {
						{"Name",	"オナガ"},
						{"Sci",		"Cyanopica cyanus"},
						{"Exp", 	"しっぽがとても長いカラスの仲間。見た目は優雅だけど鳴き声はやっぱりカラス？西日本にはいなくなってしまった。"},
				});
				exps.Add ("Sitta_europaea_C", new Hashtable {
						{"Name",	"ゴジュウカラ"},
						{"Sci",		"Sitta europaea"},
						{"Exp", 	"木の幹を逆さまに歩くことができる変わった鳥。名前のわりにシジュウカラとは似ていないような。"},
				});
				exps.Add ("Regulus_regulus_M", new Hashtable {
						{"Name",	"キクイタダキ（オス）"},
						{"Sci",		"Regulus regulus"},
						{"Exp", 	"日本で一番小さな鳥。オスの頭には、良く見ると赤い羽毛があるぞ。"},
				});
				exps.Add ("Regulus_regulus_F", new Hashtable {
						{"Name",	"キクイタダキ（メス）"},
						{"Sci",		"Regulus regulus"},
						{"Exp", 	"日本で一番小さな鳥。頭に菊を戴（いただ）いているみたいだからこの名前がついたぞ。"},
				});
				exps.Add ("Dendrocopos_kizuki_M", new Hashtable {
						{"Name",	"コゲラ（オス）"},
						{"Sci",		"Dendrocopos kizuki"},
						{"Exp", 	"日本で一番小さなキツツキ。オスの頭は角ばって見えるぞ。"},
				});
				exps.Add ("Dendrocopos_kizuki_F", new Hashtable {
						{"Name",	"コゲラ（メス）"},
						{"Sci",		"Dendrocopos kizuki"},
						{"Exp", 	"日本で一番小さなキツツキ。メスには頭の赤い羽毛がない。"},
				});
				exps.Add ("Dendrocopos_major_M", new Hashtable {
						{"Name",	"アカゲラ（オス）"},
						{"Sci",		"Dendrocopos major"},
						{"Exp", 	"おしりの赤いキツツキの仲間。オスの後頭部には赤い羽毛がある。"},
				});
				exps.Add ("Dendrocopos_major_F", new Hashtable {
						{"Name",	"アカゲラ（メス）"},
						{"Sci",		"Dendrocopos major"},
						{"Exp", 	"おしりの赤いキツツキの仲間。メスには頭の赤い羽毛がない。"},
				});
				exps.Add ("Picus_awokera_M", new Hashtable {
						{"Name",	"アオゲラ（オス）"},
						{"Sci",		"Picus awokera"},
						{"Exp", 	"日本にしかいないキツツキの仲間。オスは額から後頭部まで赤い。"},
				});
				exps.Add ("Picus_awokera_F", new Hashtable {
						{"Name",	"アオゲラ（メス）"},
						{"Sci",		"Picus awokera"},
						{"Exp", 	"日本にしかいないキツツキの仲間。メスは後頭部にだけ赤い羽毛がある。"},
				});
				exps.Add ("Cettia_diphone_C", new Hashtable {
						{"Name",	"ウグイス"},
						{"Sci",		"Cettia diphone"},
						{"Exp", 	"ウグイスなのに『うぐいす色』をしていない。春の鳥のイメージがあるけど、実は一年中いる。"},
				});
				exps.Add ("Lanius_bucephalus_M", new Hashtable {
						{"Name",	"モズ（オス）"},
						{"Sci",		"Lanius bucephalus"},
						{"Exp", 	"小鳥をおそって食べることもあるぞ。長いしっぽをクルクルと回すクセがある。"},
				});
				exps.Add ("Lanius_bucephalus_F", new Hashtable {
						{"Name",	"モズ（メス）"},
						{"Sci",		"Lanius bucephalus"},
						{"Exp", 	"モズは漢字で百舌鳥と書くだけに、他の鳥の鳴きまねをすることもあるんだ。"},
				});
				exps.Add ("Lanius_cristatus_M", new Hashtable {
						{"Name",	"アカモズ（オス）"},
						{"Sci",		"Lanius cristatus"},
						{"Exp", 	"暖かくなると日本にやってくる珍しいモズの仲間。色以外はモズとそっくり。"},
				});
				exps.Add ("Lanius_cristatus_F", new Hashtable {
						{"Name",	"アカモズ（メス）"},
						{"Sci",		"Lanius cristatus"},
						{"Exp", 	"メスはちょっとだけ淡い色をしている。脇腹にさざ波のような模様のあるメスもいるぞ。"},
				});
				exps.Add ("Monticola_solitarius_M", new Hashtable {
						{"Name",	"イソヒヨドリ（オス）"},
						{"Sci",		"Monticola solitarius"},
						{"Exp", 	"独特な配色ですぐ見分けがつく。こんな名前だけど、ヒヨドリとはまったく別の種。"},
				});
				exps.Add ("Monticola_solitarius_F", new Hashtable {
						{"Name",	"イソヒヨドリ（メス）"},
						{"Sci",		"Monticola solitarius"},
						{"Exp", 	"オスに比べてインパクトに欠ける？さざ波のような模様が特徴的。"},
				});
				exps.Add ("Cuculus_poliocephalus_C", new Hashtable {
						{"Name",	"ホトトギス"},
						{"Sci",		"Cuculus poliocephalus"},
						{"Exp", 	"名前だけは有名？他の鳥の巣に托卵（たくらん）するカッコウの仲間だ。体の模様はタカに似せているらしい。"},
				});
				// The _R suffix gives a second entry for the species at Cuculus_poliocephalus_C,
				// with the same Sci value but its own Name and Exp. A caller asking for the _C key
				// never gets this one.
				exps.Add ("Cuculus_poliocephalus_R", new Hashtable {
						{"Name",	"ホトトギス（メス）赤色型"},
						{"Sci",		"Cuculus poliocephalus"},
						{"Exp", 	"ホトトギスには、たまーに赤い色をしたメスがいるぞ。"},
				});
				exps.Add ("Pitta_nympha_C", new Hashtable {
						{"Name",	"ヤイロチョウ"},
						{"Sci",		"Pitta nympha"},
						{"Exp", 	"南国テイストいっぱいの珍しい夏鳥。暖かい地域にやってくるぞ。"},
				});
				exps.Add ("Alcedo_atthis_M", new Hashtable {
						{"Name",	"カワセミ（オス）"},
						{"Sci",		"Alcedo atthis"},
						{"Exp", 	"街中の水辺にも意外といる？コバルトブルーの輝く背中。オスはメスより少しだけ鮮やか。"},
				});
				exps.Add ("Alcedo_atthis_F", new Hashtable {
						{"Name",	"カワセミ（メス）"},
						{"Sci",		"Alcedo atthis"},
						{"Exp", 	"メスは下のクチバシが赤いんだ。オスよりくすんだ色をしているぞ。"},
				});
				exps.Add ("Halcyon_coromando_C", new Hashtable {
						{"Name",	"アカショウビン"},
						{"Sci",		"Halcyon coromando"},
						{"Exp", 	"真っ赤なカワセミに似た鳥。"},
				});
				exps.Add ("Eurystomus_orientalis_C", new Hashtable {
						{"Name",	"ブッポウソウ"},
						{"Sci",		"Eurystomus orientalis"},
						{"Exp", 	"「仏法僧（ブッポウソウ）」って鳴くありがたい鳥と思われていた。本当は、コノハズクの鳴き声なのは秘密。"},
				});
				exps.Add ("Terpsiphone_atrocaudata_M", new Hashtable {
						{"Name",	"サンコウチョウ（オス）"},
						{"Sci",		"Terpsiphone atrocaudata"},
						{"Exp", 	"さえずりが「月・日・星・ホイホイホイ」と聞こえるバードウォッチャー憧れの鳥。"},
				});
				exps.Add ("Terpsiphone_atrocaudata_F", new Hashtable {
						{"Name",	"サンコウチョウ（メス）"},
						{"Sci",		"Terpsiphone atrocaudata"},
						{"Exp", 	"メスには長いしっぽがないけれど、オスのようにさえずることがあるよ。"},
				});
				exps.Add ("Accipiter_gularis_M", new Hashtable {
						{"Name",	"ツミ（オス）"},
						{"Sci",		"Accipiter gularis"},
						{"Exp", 	"ハトより小さい日本で最小のタカ。小さくてもやっぱり猛禽、小動物をおそって食べるぞ。"},
				});
				// Last entry added. A new bird goes into this method under a key not used above,
				// and becomes visible to Detail only after Start has run.
				exps.Add ("Accipiter_gularis_F", new Hashtable {
						{"Name",	"ツミ（メス）"},
						{"Sci",		"Accipiter gularis"},
						{"Exp", 	"他のタカの仲間と同じで、メスはオスより少し大きい。ホトトギスに模様をマネされた？"},
				});
		}
/// <summary>
/// Has an empty body, so calling it changes nothing in the catalogue.
/// </summary>
public virtual void Main(){}
}
