using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace selnero
{
    /// <summary>
    /// 魚・引き・コンピュータ釣り人のデータ
    /// </summary>
    public class CsMap
    {
        /// <summary>
        /// Fills the list with new computer anglers, 100 less one for each human who joined, so
        /// that everyone fits the 100-place ranking.
        /// </summary>
        public void iAddPlayer(ref List<CsGameChoicePlayers> lst, int jCount = 0)
        {
            // Computer anglers: 100 names, strongest first, and one iSetCom row
            // (luck/feed/target/bait/strike) for each ten of them.
            string[] sName = new string[]
            {
                "AKIRA", "HARUKA", "KENTA", "MIKI", "SHOTA", "YUKI", "RYO", "NAOMI", "TAKU", "EMI",
                "JACK", "EMMA", "LIAM", "OLIVIA", "NOAH", "SOPHIE", "LUCAS", "MIA", "OSCAR", "LILY",
                "DAIKI", "AYA", "HIRO", "SAKI", "JUN", "MAYU", "KOJI", "RINA", "SORA", "NANA",
                "BEN", "CHLOE", "SAM", "GRACE", "LEO", "RUBY", "MAX", "ELLA", "TOM", "ZOE",
                "TAKESHI", "KAORI", "YUTA", "AOI", "KAZU", "MIHO", "GORO", "YOKO", "ISAMU", "REI",
                "DAN", "KATE", "JOE", "AMY", "RAY", "EVE", "NICK", "JANE", "PAUL", "ROSE",
                "SHIN", "HANA", "TORU", "YUMI", "KEN", "ERI", "MASA", "CHIE", "TETSU", "MAO",
                "ADAM", "ALICE", "HUGO", "IRIS", "FINN", "NINA", "OWEN", "CLARA", "ERIC", "TESS",
                "KAITO", "MOMO", "RIKU", "KANA", "SHUN", "AIKO", "GEN", "SAYA", "TAIGA", "RIE",
                "MARK", "LUCY", "IAN", "ANNA", "KARL", "JULIA", "SETH", "VERA", "ALEX", "NORA",
            };
            string[] sCom = new string[]
            {
                "3000/80/56789/2345/90",
                "1500/70/4567/234/85",
                "700/60/3456/123/80",
                "400/50/2345/123/75",
                "250/45/1357/12/70",
                "150/40/2468/123/65",
                "90/30/123/12/60",
                "50/25/345/01/55",
                "25/20/12/012/50",
                "10/10/01/01/40",
            };
            lst.Clear();
            for (int i = 0; i < sName.Length - jCount; i++)
            {
                CsGameChoicePlayers p = new CsGameChoicePlayers();
                p.iInitPlayerScore();
                p.pName = sName[i];
                p.iSetCom(sCom[i / 10]);
                lst.Add(p);
            }
        }

        /// <summary>
        /// Adds every fish and its float pull under the fish's key.
        /// </summary>
        public void iAdd(ref Dictionary<string, CsFish> dicFish, ref Dictionary<string, CsHiki> dicHiki)
        {
            // One row per fish: key_和名_English_得点_グラム_選択確率_位置_泳タイプ_泳R_時間帯_エサ_まき_速さ_引き.
            // 時間帯 lists the enSky values it bites in, エサ and まき are iBaitMin and iMakiMin, 速さ
            // is its swimming speed in tenths of a pixel a frame and 引き its pull in sHiki.
            string[] sFish = new string[]
            {
                "001_タイヤ_Old Tire_0_6000_6000_123456789_0.95_-1.57_01234_0_0_0_3",
                "005_ナマコ_Sea Cucumber_5_250_4000_1234_0.95_0_01234_3_0_2_1",
                "012_ハゼ_Goby_8_40_2500_12345_0.9_0_0123_0_0_8_0",
                "018_キビナゴ_Silver Sprat_12_30_3000_456789_0.3_0_012_1_2_25_0",
                "021_アジ_Horse Mackerel_18_180_2500_3456789_0.4_0_01234_1_2_20_0",
                "027_イワシ_Sardine_16_120_3000_56789_0.3_0_012_1_4_24_0",
                "034_サバ_Mackerel_25_450_3000_56789_0.35_0_0123_2_5_22_2",
                "042_カサゴ_Scorpionfish_35_300_3500_123_0.92_0_345_1_0_5_1",
                "048_メバル_Rockfish_40_250_4000_2345_0.6_0_345_1_4_10_2",
                "056_カレイ_Flounder_45_800_5000_6789_0.97_0_012_3_1_6_1",
                "063_クロダイ_Black Sea Bream_55_1500_6000_23456_0.7_0_0134_3_6_14_2",
                "071_タコ_Octopus_50_2500_6000_1234_0.95_-1.57_012_4_5_3_1",
                "084_スズキ_Sea Bass_62_3500_6000_6789_0.5_0_01234_3_8_20_2",
                "097_マダイ_Red Sea Bream_75_2000_10000_789_0.75_0_12_4_9_16_2",
                "110_ヒラメ_Olive Flounder_82_4500_15000_456789_0.97_0_0123_5_10_8_1",
                "123_ブリ_Yellowtail_88_9000_20000_89_0.3_0_01_4_12_30_2",
                "137_イセエビ_Spiny Lobster_70_700_14000_123_0.95_-1.57_45_3_7_2_1",
                "150_クロマグロ_Bluefin Tuna_100_300000_14000_123456789_0.4_0_45_2_10_35_4",
            };
            string[] sHd = new string[] { "得点", "グラム", "選択確率", "位置", "泳タイプ", "泳R" };

            // Float pulls: frame,ms steps. The first step only sets the wait before the second;
            // frames 13 to 16 are the ones that hook.
            string[] sHiki = new string[]
            {
                "1,600/3,300/2,400/5,300/2,300/14,500/4,300/3,400/15,400/2,500",
                "1,900/2,600/3,700/2,500/6,400/13,700/9,400/3,600/14,600/2,700",
                "1,700/4,300/8,250/3,400/12,300/16,450/5,300/7,300/15,400/2,600",
                "1,1000/2,800/13,1400/14,1200/2,900",
                "1,800/3,400/6,300/2,300/11,250/16,350/4,300/9,250/15,300/3,400/14,250/1,600",
            };
            foreach (string row in sFish)
            {
                string[] xs = row.Split('_');
                CsFish f = new CsFish(xs[0]);
                f.pKey = xs[0];
                f.pId = int.Parse(xs[0]);
                f.pNam = new string[] { xs[1], xs[2] };
                for (int i = 0; i < sHd.Length; i++)
                {
                    f.Param.Add(sHd[i], new CsVal(sHd[i], xs[3 + i]));
                }
                foreach (char c in xs[9])
                {
                    f.iArea.Add((enSky)(c - '0'));
                }
                f.iBaitMin = int.Parse(xs[10]);
                f.iMakiMin = int.Parse(xs[11]);
                f.pAdd = new Vector2(-int.Parse(xs[12]) / 10f, 0);
                f.pScoreKeep = f.Param["得点"].i;
                dicFish.Add(f.pKey, f);

                CsHiki h = new CsHiki();
                foreach (string st in sHiki[int.Parse(xs[13])].Split('/'))
                {
                    string[] v = st.Split(',');
                    h.lstHiki.Add(new CsHikiSub(int.Parse(v[0]), int.Parse(v[1])));
                }
                dicHiki.Add(f.pKey, h);
            }
        }
    }
}
