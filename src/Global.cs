using UnityEngine;
/// <summary>
/// 工程通用
/// </summary>
public class Global
{
    /// <summary>
    /// 工程安装包名
    /// </summary>
    public static readonly string PKG_NAME = "com.prinotec.stickman";

    /// <summary>
    /// 工程的大版本号，只有在重大升级的时候提升
    /// </summary>
    public static readonly int VER_CODE = 4080;

    /// <summary>
    /// 工程的大版本号，只有在重大升级的时候提升
    /// </summary>
    public static readonly string VER_NAME = "4.0.8";

    /// <summary>
    /// 开启内购，Inspector面板中无法修改
    /// </summary>
    public static bool IAP_ENABLE = false;

    /// <summary>
    /// 武器系统
    /// </summary>
    public static class WeaponConfig
    {
        /// <summary>
        /// 段位中使用随机武器
        /// </summary>
        public static readonly bool USE_RANK_RANDOM_WEAPON = false;

        /// <summary>
        /// 广告解锁武器广告间隔
        /// </summary>
        public static readonly int WEAPON_VIDEO_CD = 5;

        /// <summary>
        /// Keys run from 1 to 33 with no 0 entry. The indexer throws KeyNotFoundException for any
        /// other id, so use TryGetValue or ContainsKey when an id may be out of range. A new weapon
        /// needs its key added here to get a name.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<int, string> WEAPON_NAME = new System.Collections.Generic.Dictionary<int, string>() {
            {1,"Sword"},//1剑      普通
            {2,"Hammer"},//2铁锤     普通
            {3,"Grapnel"},//3钩子    稀有
            {4,"Gun"},//4手枪      普通
            {5,"Scepter"},//5法杖    普通
            {6,"Flail"},//6链球    普通
            {7,"Bow"},//7弓箭      普通
            {8,"Boomerang"},//8飞镖     普通
            {9,"Gauntlet"},//9铁拳    稀有
            {10,"IceCream"},//10冰激凌  普通
            {11,"Boot"},//11踩踏  普通
            {12,"Dagger"},//12匕首   普通
            {13,"Guitar"},//13吉他   普通
            {14,"Katana"},//14武士刀    稀有
            {15,"Bomb"},//15炸弹       稀有
            {16,"PortalGun"},//16传送门枪   稀有
            {17,"Sickle"},//17镰刀      稀有
            {18,"CircularSaw"},//18电锯    稀有
            {19,"Axe"},//19单手斧头      稀有
            {20,"Lance"},//20长矛      稀有
            {21,"Sniper"},//21左轮    稀有
            {22,"Shield"},//22盾牌      角色
            {23,"InfinityGauntlet"},//23灭霸双指    稀有
            {24,"Spear"},//24重矛     Rare
            {25,"Lightsaber"}, //25光剑  Rare
            {26,"Bazooka"}, //26火箭炮
            {27,"Pickaxe"}, //27镐
            {28,"Shuriken"},//28飞镖2
            {29,"IronHand"},//29铁掌
            {30,"PaintBrush"},//30毛笔
            {31,"TuLong"},//31屠龙2月底
            {32,"FireLancer"},//32炽炎白银龙枪
            {33,"Card"},//33怪力卡片
        };
    }

    /// <summary>
    /// 颜色配置
    /// </summary>
    public static class ColorConfig
    {
        /// <summary>
        /// 皮肤颜色配置
        /// </summary>
        public static readonly Color[] skinColors = new Color[] {
            new Color(0,0.3882353f,0.8784314f,1),//中国蓝
			new Color(0.8f,0.8f,0.8f,1),//默认白
            new Color(0.1f,0.2f,0.5f,1),//藏青
            new Color(0.4f,0,0,1),//酒红
			new Color(0,1,1,1),//青
			new Color(1,0.7f,0,1),//橙
			new Color(1,1,0,1),//黄
			new Color(0.5f,1,0.5f,1),//绿
			new Color(1,0.7f,1,1),//粉
			new Color(1,0,0,1),//红
			new Color(0,1,0,1),//绿
			new Color(0,0,1,1), //蓝
			new Color(0.5f,0,0.5f,1), //紫
			new Color(1,0,1,1), //粉
			new Color(0.7803922f,0.7803922f,0.7803922f,1),//银白
            new Color(0.1176471f,0.2156863f,0.6196079f,1),//亮蓝
        };

        /// <summary>
        /// 品质颜色配置
        /// </summary>
        public static readonly Color[] qualityColors = new Color[] {
            new Color(1,1,1,1),//默认白
            new Color(0.3647059f,0.8784314f,0.5843138f,1),//绿
            new Color(0.4352941f,0.7921569f,1,1),//蓝
            new Color(0.4862745f,0.4862745f,0.9960784f,1), //紫
			new Color(1,0.8235294f,0.1098039f,1) //金
        };

        /// <summary>
        /// 品质文本颜色配置
        /// </summary>
        public static readonly Color[] qualityTextColors = new Color[] {
            new Color(1,1,1,1),//默认白
            new Color(0.3647059f,0.8784314f,0.5843138f,1),//绿
            new Color(0.3803922f,1,0.9921569f,1),//蓝
            new Color(0.4666667f,0.3215686f,1,1), //紫
			new Color(1,0.8235294f,0.1098039f,1) //金
        };

        /// <summary>
        /// 段位颜色配置
        /// </summary>
        public static readonly Color[] divisionColors = new Color[] {
            new Color(1,1,1,1),
			new Color(1,1,1,1),//默认白
            new Color(0.4039216f,0.5137255f,0.6627451f,1),//青铜
            new Color(0.9607843f,0.5372549f,0.03921569f,1), //白银
			new Color(0.4862745f,0.4862745f,0.945098f,1), //黄金
			new Color(0.03137255f,0.5137255f,0.6f,1), //铂金
			new Color(0.7058824f,0.4352941f,0.8039216f,1), //大师
			new Color(1,0.4901961f,0.3254902f,1) //王者
        };
    }

    /// <summary>
    /// 段位系统
    /// </summary>
    public static class RankConfig
    {
        /// <summary>
        /// 段位观战重复记录次数与奖励
        /// </summary>
        public static readonly Rank.RankBuffCountType RANK_BUFF_COUNT_TYPE = Rank.RankBuffCountType.Time;

        /// <summary>
        /// 段位名称多语言key
        /// </summary>
        public static System.Collections.Generic.List<string> RANK_NAME_KEY = new System.Collections.Generic.List<string>() { "", "Division/Bronze", "Division/Silver", "Division/Gold", "Division/Platnum", "Division/Diamond", "Division/Master", "Division/Challenger" };
    }

    /// <summary>
    /// 皮肤系统
    /// </summary>
    public static class SkinConfig
    {
        /// <summary>
        /// 皮肤总数量
        /// </summary>
        public static readonly int MAX_SKIN_COUNT = 23;
    }

    /// <summary>
    /// 关卡系统
    /// </summary>
    public static class LevelConfig
    {
        /// <summary>
        /// 解锁段位需要通关的大关卡数量
        /// </summary>
        public static readonly int CHAPTER_NUM_TO_UNLOCK_RANK = 2;
    }
}
