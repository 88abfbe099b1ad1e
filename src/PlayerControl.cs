/*
 * Lazily created input facade whose movement and skill methods all have empty bodies, so calls do
 * nothing.
 */
using UnityEngine;
public class PlayerControl : Singleton<PlayerControl>
{
    public void Init()
    {
        
    }
    public void Move(Vector2 vector2)
    {
        
    }

    public void MoveEnd()
    {

    }

    public void Skill(int count)
    {
    }

    public void StopSkill()
    {
        
    }
}
