/*
 * Holds one fixed character table as text: ASCII punctuation, digits and letters, half-width
 * katakana, full-width symbols and letters, hiragana, katakana, Greek letters, circled numbers,
 * Roman numerals and kanji.
 */
namespace SimpleMessage
{
    /// <summary>
    /// Static, so the table is reached as MessageTable.Messages without an instance; the field is
    /// its only member.
    /// </summary>
    static class MessageTable
    {
        public static string[] Messages = {" !#$%&'()*+,-./0123456789:\r\n" +
										   ";<=>?@ABCDEFGHIJKLMNOPQRSTU\r\n" +
                                           "VWXYZ[]^_`abcdefghijklmnop\r\n" +
                                           "qrstuvwxyz{}｡｢｣､･ｦｧｨｩｪｫｬｭｮｯ\r\n"+
                                           "ｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊ\r\n" +
                                           "ﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ" +
                                           "\u3000、。．・：\r\n" +
                                           "？！゛゜＿々ー／～…’［］「」【】＋－±×÷＜＞＄％＃\r\n"+
                                           "＠☆★○●◎□■▲▼※→←♪０１２３４５６７８９ＡＢＣ\r\n" +
                                           "ＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺぁあぃい\r\n" +
                                           "ぅうぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞた\r\n" +
                                           "だちぢっつづてでとどなにぬねのはばぱひびぴふぶぷへべぺ\r\n" +
                                           "ほぼぽまみむめもゃやゅゆょよらりるれろわをんァアィイゥ\r\n" +
                                           "ウェエォオカガキギクグケゲコゴサザシジスズセゼソゾタダ\r\n" +
                                           "チヂッツヅテデトドナニヌネノハバパヒビピフブプヘベペホ\r\n" +
                                           "ボポマミムメモャヤュユョヨラリルレロワヲンΣαβ①②③\r\n" +
                                           "④⑤⑥⑦⑧⑨⑩ⅠⅡⅢⅣⅤⅥⅦⅧⅨ∑愛悪圧扱暗以位意易移\r\n" +
                                           "違一員引右雨運雲餌影泳益駅越円延遠奥応押黄岡俺音下化何\r\n" +
                                           "価加可家果架火稼花荷過画解回塊快悔改海開外崖街各格獲確\r\n" +
                                           "覚角隔楽額滑巻完感換環竿管簡緩還間関館丸含頑願危器基寄\r\n" +
                                           "期棄機気規記起議逆丘休急球究級距魚供境強恐況響驚極玉均\r\n" +
                                           "禁緊近金銀区苦空偶君郡係兄型憩計撃隙桁決穴結月件嫌検見\r\n" +
                                           "険元原減源玄現言限個古戸故誇後御悟語交光公効向好幸抗更\r\n" +
                                           "考行購高号合告国黒獄込今左座再最塞在作削桜三参算残仕使\r\n" +
                                           "士始子思指支止死私紫視試事字持時次示自式識軸失湿質実斜抜\r\n" +
                                           "者車遮弱主取手種収終習集重縮出準初所緒書助除勝小少承掌\r\n" +
                                           "消照省称笑賞障上乗場常情条状色伸信心振新深真神進針人酢\r\n" +
                                           "図水数凄制性成星晴正生西青席昔積赤切設説雪絶先千戦線選\r\n" +
                                           "遷前然全狙礎素倉操早相総荘装走送像増足速族続卒揃存村他\r\n" +
                                           "多打駄体対帯待態替代台大第択拓沢但達脱誰単短弾断段値知\r\n" +
                                           "地置遅筑茶着中仲昼注貯張徴挑朝調超跳長頂直沈津痛通潰釣\r\n" +
                                           "低停堤定弟抵程敵的適鉄天転点田電登賭度土投東桃灯当等逃\r\n" +
                                           "透働動同導道銅得特読曇内難二日入認熱年能波派破敗買博白\r\n" +
                                           "爆箱発半繁般番疲費避非飛備美匹標表描秒品頻不付怖普浮負\r\n" +
                                           "部風福物分文平柄並蔽閉別変編勉保補募報崩放方法房防本枚\r\n" +
                                           "毎万満味未魅夢無霧名命明滅面木目戻夜役訳愉優有遊夕容様\r\n" +
                                           "用要欲来雷絡落利裏離律率立流溜了両良量力緑類令冷零霊練\r\n" +
                                           "連労漏録和橙ⅰⅱⅲⅳⅴⅵⅶⅷⅸⓒ拡大"};

    }

}
