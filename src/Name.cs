/*
 * Nested classes group asset and object names by kind: panels, widgets, effects, demo objects and
 * miscellaneous items. Their split mirrors the folder constants in ResPath, but nothing here joins
 * a name to a folder. Prefab and Dialog hold no constants.
 */
using UnityEngine;

public class Name
{
	#region Prefab

	/// <summary>
	/// This group is empty, as is Dialog below.
	/// </summary>
	public class Prefab
	{
	
	}
	
	#endregion

	#region Panel
	
	public class Panel
	{
		/// <summary>
		/// Panel values are PascalCase words, so each one differs from its constant's casing.
		/// </summary>
		public const string PAUSE = "Pause";
		public const string EXIT = "Exit";
        public const string LOADING = "Loading";
        public const string MAIN_MENU = "MainMenu";
        public const string SETTING = "Setting";
        public const string DAILY_BONUS = "DailyBonus";
        public const string SPECIAL_OFFER = "SpecialOffer";
        public const string RATE = "Rate";
	}
	
	#endregion

	#region Dialog
	
	public class Dialog
	{
		
	}
	
	#endregion

	#region Widget

	public class Widget
	{
		
		public const string JUICE = "Juice";
	}
	
	#endregion

	#region Effect

	public class Effect
	{
		/// <summary>
		/// Effect names come in families that share a prefix and add one suffix per variant. The
		/// families do not cover the same suffixes, for example DIMIAN has no LAN entry.
		/// </summary>
		public const string BAOZHA_BAI = "effect_baoZha_bai";
		public const string BAOZHA_HONG = "effect_baoZha_hong";
		public const string BAOZHA_HUANG = "effect_baoZha_huang";
		public const string BAOZHA_LAN = "effect_baoZha_lan";
		public const string BAOZHA_LV = "effect_baoZha_lv";
		public const string BAOZHA_ZI = "effect_baoZha_zi";

        public const string DIMIAN_BAI = "TK_teXiao_diMianBao_01_bai";
        public const string DIMIAN_HONG = "TK_teXiao_diMianBao_01_hong";
        public const string DIMIAN_HUANG = "TK_teXiao_diMianBao_01_huang";
        public const string DIMIAN_LV = "TK_teXiao_diMianBao_01_lv";
        public const string DIMIAN_ZI = "TK_teXiao_diMianBao_01_zi";

		public const string JIANGLI = "effect_daoJu_jiangLiBao";
		public const string JIANGLI_QIU = "effect_daoJu_jiangLiBao_qiu";

        /// <summary>
        /// These values begin with effct_ rather than effect_. In this family and the ZHASUI
        /// family, the HUANG entry ends in _L rather than _huang.
        /// </summary>
        public const string PUOSUI_BAI = "effct_posui_bai";
        public const string PUOSUI_HONG = "effct_posui_hong";
        public const string PUOSUI_HUANG = "effct_posui_L";
        public const string PUOSUI_LAN = "effct_posui_lan";
        public const string PUOSUI_LV = "effct_posui_lv";
        public const string PUOSUI_ZI = "effct_posui_zi";

        public const string ZHASUI_BAI = "effct_zhapoSui_bai";
        public const string ZHASUI_HONG = "effct_zhapoSui_hong";
        public const string ZHASUI_HUANG = "effct_zhapoSui_L";
        public const string ZHASUI_LAN = "effct_zhapoSui_lan";
        public const string ZHASUI_LV = "effct_zhapoSui_lv";
        public const string ZHASUI_ZI = "effct_zhapoSui_zi";

		public const string SHAOHUI = "effect_shaoHui";
		public const string FIRE = "effect_penFire";
	}
	
	#endregion

	#region Demo
	
	public class Demo
	{
		public const string FRUIT = "Fruit";
		/// <summary>
		/// The value ends in an underscore, so any text appended to it follows that separator
		/// directly.
		/// </summary>
		public const string STAGE = "Stage_";
	}
	
	#endregion

	#region Other
	
	public class Other
	{
		public const string INTERVAL = "TK_jianZhu_guoDu_a";
		public const string PILLAR = "TK_jianZhu_guoDu_zhu_a";
		/// <summary>
		/// Like Demo.STAGE, this value ends in an underscore, unlike its two neighbors.
		/// </summary>
		public const string SUSHI = "TK_daoJu_shouSi_";
	}
	
	#endregion	
}
