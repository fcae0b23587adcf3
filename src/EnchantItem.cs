public struct EnchantItem
{
    public int special;
    public int grade;
    public int cost;
#if KOREA
    public string text;
#elif ENGLISH
    public string text;
#else
    public string text;
#endif
}
