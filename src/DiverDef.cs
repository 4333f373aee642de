/// <summary>
/// 人魚データの定義
/// </summary>
public class DiverDefine
{

        // ID が無効値（他すべて
    public const int ID_Invalid             = -1;

        // RPC 向け
    public const int ID_Empty               = 0;
    
        // 連続ダイブ数上限
    public const int MAX_OVER_DIVE              = 99;
    /// <summary>
    /// Four over-dive bonus thresholds in ascending order: 5, 20, 80 and 200.
    /// </summary>
    public const int TOTAL_OVER_DIVE_BONUS1     = 5;
    public const int TOTAL_OVER_DIVE_BONUS2     = 20;
    public const int TOTAL_OVER_DIVE_BONUS3     = 80;
    public const int TOTAL_OVER_DIVE_BONUS4     = 200;

        // パーティの最大人数
    public const int MAX_PARTY_MEMBERS  = 4;

    /// <summary>
    /// Category names as string constants, one per kind of diver data: the diver itself and four
    /// grow_ kinds.
    /// </summary>
    public class Category
    {
        public const string DIVER           = "diver";
        public const string GROW_EXP        = "grow_exp";
        public const string GROW_SKILL      = "grow_skill";
        public const string GROW_EVOLVE     = "grow_evolve";
        public const string GROW_PARAM      = "grow_param";
    }
    
}

/// <summary>
/// Encodes booleans as 0 and 1 for values held as int.
/// </summary>
internal class BOOLEAN
{
    public const int FALSE              = 0;
    public const int TRUE               = 1;
}
