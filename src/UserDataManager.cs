/*
 * Keeps player progress and settings in the ObscuredUserDefaults store. It covers records, flags,
 * diamonds, control mode, a device UUID, a consecutive-login streak and prop upgrade levels.
 * Scores, the charge flag, the UUID, upgrades and Save call Synchronize, but property setters,
 * AddDiamonds and the login streak only write, so Save is needed to flush them. Prop items are
 * built lazily on first request, and their levels are read from the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORVARA;
public class UserDataManager
{
    /// <summary>
    /// Created eagerly. The constructor is public, but stored values live in the shared store; only
    /// the prop item cache belongs to each instance.
    /// </summary>
    private static UserDataManager instance = new UserDataManager();

    private const string ITEM_MODE_KILL_RECORD_KEY = "item_mode_kill_rec";
    private const string ITEM_MODE_TIME_RECORD_KEY = "item_mode_time_rec";

    private const string BEST_SCORE_KEY = "Best_Score";
    private const string BEST_SCORE_KEY_FOR_ITEM_MODE = "Best_Score_Item_Mode";
    private const string HAS_UNLOCKED_ITEM_MODE = "Item_Mode_Unlocked";
    private const string SURVIVE_MODE_TOTAL_PLAY_TIME = "TotalPlayTimeSurviveMode";
    private const string HAS_VISIT_SETTING_PAGE = "HasVisitSettingPage";
    private const string USER_DIAMONDS = "User_Diamonds";
    private const string LOGIN_DAYS_KEY = "LOGIN_DAYS_KEY";
    private const string LOGIN_DAYS_DATE_KEY = "LOGIN_DAYS_DATE_KEY";

	private const string UUID_CACHE_KEY = "UUID_CACHE_KEY";
    private const string USE_ROLE_DRAG_KEY = "USE_GAME_DRAG_KEY";

	private const string CHARGE_FLAG = "HAS_CHARGE_FLAG";

    private const string GUIDE_FOR_DRAG_MODE = "guide_for_drag_mode";
    private const string GUIDE_FOR_JOY_MODE = "guide_for_joy_mode";
    public UserDataManager(){}
    public static UserDataManager Instance
    {
        get{
            return instance;
        }
    }

    public int KillRecordForItemMode {
        get{
            return ObscuredUserDefaults.Instance.GetInt(UserDataManager.ITEM_MODE_KILL_RECORD_KEY);
        }
        set{
            ObscuredUserDefaults.Instance.SetInt(UserDataManager.ITEM_MODE_KILL_RECORD_KEY, value);
        }
    }

    public bool HasShownGuideForDragControlMode {
        get
        {
            return ObscuredUserDefaults.Instance.GetBool(UserDataManager.GUIDE_FOR_DRAG_MODE);
        }
        set
        {
            ObscuredUserDefaults.Instance.SetBool(UserDataManager.GUIDE_FOR_DRAG_MODE, value);
        }
    }

    public bool HasShownGuideForJoyControlMode {
        get {
            return ObscuredUserDefaults.Instance.GetBool(UserDataManager.GUIDE_FOR_JOY_MODE);
        }
        set {
            ObscuredUserDefaults.Instance.SetBool(UserDataManager.GUIDE_FOR_JOY_MODE, value);
        }
    }

    public bool HasVisitedSettingPage
    {
        get
        {
            return ObscuredUserDefaults.Instance.GetBool(UserDataManager.HAS_VISIT_SETTING_PAGE);
        }
        set
        {
            ObscuredUserDefaults.Instance.SetBool(UserDataManager.HAS_VISIT_SETTING_PAGE, value);
        }
    }

    public bool IsItemModeUnlocked
    {
        get
        {
            return ObscuredUserDefaults.Instance.GetBool(UserDataManager.HAS_UNLOCKED_ITEM_MODE);
        }
        set
        {
            ObscuredUserDefaults.Instance.SetBool(UserDataManager.HAS_UNLOCKED_ITEM_MODE, value);
        }
    }

    public float TotalPlayingTimeForSurviveMode {
        get{
            return ObscuredUserDefaults.Instance.GetFloat(UserDataManager.SURVIVE_MODE_TOTAL_PLAY_TIME);
        }
        set{
            ObscuredUserDefaults.Instance.SetFloat(UserDataManager.SURVIVE_MODE_TOTAL_PLAY_TIME, value);
        }
    }

    public float TimeRecordForItemMode {
        get {
            return ObscuredUserDefaults.Instance.GetFloat(UserDataManager.ITEM_MODE_TIME_RECORD_KEY);
        }
        set {
            ObscuredUserDefaults.Instance.SetFloat(UserDataManager.ITEM_MODE_TIME_RECORD_KEY, value);
        }
    }

    public void SetBestScore(float score)
    {
        var prefs = ObscuredUserDefaults.Instance;
        prefs.SetFloat(UserDataManager.BEST_SCORE_KEY, score);
        prefs.Synchronize ();
    }

    public void SetBestScoreForItemMode(int score){
        var prefs = ObscuredUserDefaults.Instance;
        prefs.SetInt(UserDataManager.BEST_SCORE_KEY_FOR_ITEM_MODE, score);
        prefs.Synchronize ();
    }

	public void SetCharged()
	{
		var prefs = ObscuredUserDefaults.Instance;
		prefs.SetBool (UserDataManager.CHARGE_FLAG, true);
		prefs.Synchronize ();
	}

	public bool HasCharged()
	{
		var prefs = ObscuredUserDefaults.Instance;
		return prefs.GetBool (UserDataManager.CHARGE_FLAG);
	}

    public float GetBestScore()
    {
        return ObscuredUserDefaults.Instance.GetFloat (UserDataManager.BEST_SCORE_KEY);
    }

    public int GetBestScoreForItemMode()
    {
        return ObscuredUserDefaults.Instance.GetInt(UserDataManager.BEST_SCORE_KEY_FOR_ITEM_MODE);
    }

    public string GetBestScoreDesc()
    {
        var bestScore = GetBestScore();
        // The F format uses the current culture's default decimals, so 12.3456 becomes "12.35s"
        // where that default is 2.
        return string.Format("{0:F}s", bestScore);
    }
    
    public int GetDiamonds()
    {
        return ObscuredUserDefaults.Instance.GetInt (UserDataManager.USER_DIAMONDS);
    }

    /// <summary>
    /// This read-modify-write has no lower bound; UpgradePropItem checks affordability before
    /// passing a negative amount.
    /// </summary>
    public void AddDiamonds(int add)
    {
        int current = GetDiamonds();
        current += add;
        ObscuredUserDefaults.Instance.SetInt(UserDataManager.USER_DIAMONDS,  current);
    }

    public bool IsUseJoy
    {
        get
        {
            // On first read the choice depends on screen width: wider than 750 pixels stores drag
            // mode, so 1080 gives false and 720 gives true.
            if(!ObscuredUserDefaults.Instance.HasKey(UserDataManager.USE_ROLE_DRAG_KEY))
            {
                if(Screen.width > 750){
                    ObscuredUserDefaults.Instance.SetBool(UserDataManager.USE_ROLE_DRAG_KEY, true);
                }else{
                    ObscuredUserDefaults.Instance.SetBool(UserDataManager.USE_ROLE_DRAG_KEY, false);
                }
            }
            // The stored key holds the drag flag, so both getter and setter invert it.
            return !ObscuredUserDefaults.Instance.GetBool(UserDataManager.USE_ROLE_DRAG_KEY);      
        }
        set
        {
            ObscuredUserDefaults.Instance.SetBool(UserDataManager.USE_ROLE_DRAG_KEY, !value);     
        }
    }

	private string _uuid;

	public string UUID {
		get {
            var prefs = ObscuredUserDefaults.Instance;
			// A missing or empty value causes a new GUID, which is stored and synchronized at once
			// so later reads return the same id.
			_uuid = prefs.GetString(UUID_CACHE_KEY);
            var isInvalid = string.IsNullOrEmpty(_uuid);
            if(isInvalid){
                _uuid = Guid.NewGuid().ToString();
                prefs.SetString(UUID_CACHE_KEY, _uuid);
                prefs.Synchronize();
            }
			return _uuid;
		}
		private set {
			_uuid = value;
		}
	}

    public long TotalLoginDays{
        get{
            var prefs = ObscuredUserDefaults.Instance;
            var loginDays = prefs.GetLong(UserDataManager.LOGIN_DAYS_KEY);
            // A zero count means the first run; it starts the streak at 1 and stamps the current
            // time.
            if(loginDays == 0){
                prefs.SetLong(UserDataManager.LOGIN_DAYS_KEY, 1);
                prefs.SetLong(UserDataManager.LOGIN_DAYS_DATE_KEY, DORVARAUtils.ConvertToTimestamp(DateTime.Now));
                return 1;
            }else{
                var preRegistTime = DORVARAUtils.ConvertTimestamp(prefs.GetLong(UserDataManager.LOGIN_DAYS_DATE_KEY));
                // Time of day is dropped so only calendar days count; 23:50 yesterday and 00:10
                // today are one day apart.
                preRegistTime = new DateTime(preRegistTime.Year, preRegistTime.Month, preRegistTime.Day);
                var currentTime = DateTime.Now;
                var currentRegistTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
                var totalDays = currentRegistTime - preRegistTime;
                // The next calendar day extends the streak, a gap of two or more days resets it to
                // 1, and the same day or a clock moved back leaves it unchanged.
                if(totalDays.Days == 1){
                    loginDays ++;
                    prefs.SetLong(UserDataManager.LOGIN_DAYS_KEY, loginDays);
                    prefs.SetLong(UserDataManager.LOGIN_DAYS_DATE_KEY, DORVARAUtils.ConvertToTimestamp(DateTime.Now));
                    return loginDays;
                }else if(totalDays.Days > 1){
                    prefs.SetLong(UserDataManager.LOGIN_DAYS_KEY, 1);
                    prefs.SetLong(UserDataManager.LOGIN_DAYS_DATE_KEY, DORVARAUtils.ConvertToTimestamp(DateTime.Now));
                    return 1;
                }
                return loginDays;
            }
        }
    }

    private List<PropItem> propItems;
    /// <summary>
    /// The lookup is keyed by the lower-cased type name, filled in LoadPropItems.
    /// </summary>
    private Dictionary<string, PropItem> propItemDicts;
    public List<PropItem> GetPropItems(){
        if(propItems == null){
            LoadPropItems();
        }
        return propItems;
    }

    public PropItem GetPropItem(string itemName){
        if(propItems == null){
            LoadPropItems();
        }
        // An unknown name logs an error and returns null.
        if(propItemDicts.ContainsKey(itemName)){
            return propItemDicts[itemName];
        }
        Debug.LogError("no item key:" + itemName);
        return null;
    }

    private void LoadPropItems(){
        propItems = new List<PropItem>();
        propItemDicts = new Dictionary<string, PropItem>();
        // All four items get identical value and cost arrays; only type and resource names differ.
        var bomb = new PropItem(PropTypes.BOMB, "item_bomb", "label_bomb", new float[] { 3.5f, 4.0f, 4.5f, 5.0f, 6.0f, 8.0f},
                                new int[]{20, 50, 100, 200, 500});
        // The level comes from the store before the item is listed, so cached items reflect saved
        // upgrades.
        bomb.Level = GetLevelOfPropItem(bomb);
        var gun = new PropItem(PropTypes.GUN, "item_gun", "label_gun", new float[] { 3.5f, 4.0f, 4.5f, 5.0f, 6.0f, 8.0f},
                               new int[]{20, 50, 100, 200, 500});
        gun.Level = GetLevelOfPropItem(gun);
        var sheild = new PropItem(PropTypes.SHIELD, "item_sheild", "label_shield", new float[] { 3.5f, 4.0f, 4.5f, 5.0f, 6.0f, 8.0f},
            new int[]{20, 50, 100, 200, 500});
        sheild.Level = GetLevelOfPropItem(sheild);
        var speedup = new PropItem(PropTypes.SPEEDUP, "item_speed", "label_speed", new float[] { 3.5f , 4.0f, 4.5f, 5.0f, 6.0f, 8.0f},
            new int[]{20, 50, 100, 200, 500});
        speedup.Level = GetLevelOfPropItem(speedup);
        propItems.Add(bomb);
        propItems.Add(gun);
        propItems.Add(sheild);
        propItems.Add(speedup);

        foreach(var item in propItems){
            propItemDicts[item.Type.ToString().ToLower()] = item;
        }
    }

    public bool CanAffordDiamond(int diamonds)
    {
        var current = this.GetDiamonds();
        return current >= diamonds ? true : false;
    }

    private int GetLevelOfPropItem(PropItem item){
        return ObscuredUserDefaults.Instance.GetInt(GetKeyOfItemForStore(item));
    }

    private string GetKeyOfItemForStore(PropItem item){
        // The store key joins "item_" with Type's string form, without lower-casing, so it can
        // differ from the dictionary key.
        return "item_" + item.Type;
    }

    public PropItem UpgradePropItem(PropItem item){
        int cost = item.CostToUpgrade();
        // When the player cannot pay, the item is returned unchanged and nothing is written.
        if(!CanAffordDiamond(cost)){
            Debug.LogError("cannot afford");
            return item;
        }
        string key = GetKeyOfItemForStore(item);
        var prefs = ObscuredUserDefaults.Instance;
        int theItemUpgradeLevel = prefs.GetInt(key);
        theItemUpgradeLevel ++;
        prefs.SetInt(key, theItemUpgradeLevel);
        this.AddDiamonds(-cost);
        // One Synchronize flushes both the new level and the diamond deduction.
        prefs.Synchronize();
        // The caller's item is updated in place, so cached copies from GetPropItems see the new
        // level.
        item.Level = theItemUpgradeLevel;
        return item;
    }

    public void Save()
    {
        ObscuredUserDefaults.Instance.Synchronize();
    }

}
