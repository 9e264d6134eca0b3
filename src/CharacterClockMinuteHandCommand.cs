// Stands in for the missing CharacterClockMinuteHandCommand: turns a clock actor like a minute hand from the field's day/night time (as CharacterClockHourHandCommand does for the hour hand).
using UnityEngine;

namespace Briletro
{
public class CharacterClockMinuteHandCommand : ICommand
{
    Character _chara = null;
    FieldContext _fieldContext = null;

    public CharacterClockMinuteHandCommand(Character chara, FieldContext fieldContext)
    {
        _chara = chara;
        _fieldContext = fieldContext;
    }

    public override void Start()
    {
        base.Start();

        UpdateTime();
    }

    public override void Update()
    {
        UpdateTime();
    }

    void UpdateTime()
    {
        // 1分が6度になるように計算 (分は整数に切り捨て)
        float minute = (int)(MathHelper.Frac(_fieldContext.GetCurrentDayNightTime()) * 60);

        _chara.Rotation = Quaternion.Euler(0, -minute * 6, 0);
    }
}
}
