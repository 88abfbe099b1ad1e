/*
 * UI handler whose Init, Open and Close do nothing; it only binds its prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Level : UI_HandlerBase
{
    public UI_Level(UI_Prefab p) : base(p)
    {
    }

    public override void Close()
    {
       
    }

    public override void Init()
    {
       
    }

    public override void Open()
    {
      
    }
}
