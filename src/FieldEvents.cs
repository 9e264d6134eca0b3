/*
 * Two commands act on a character. One pulses the model's tint toward red over its duration and
 * restores white when stopped; the other turns the character like an hour hand from the field's
 * day/night time on start and on every update.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// 点滅
/// </summary>
public class CharacterBlinkCommand : DurationCommand
{
    Character _chara = null;

    public CharacterBlinkCommand(float duration, Character chara)
        : base(duration)
    {
        _chara = chara;
    }

	public override void Stop ()
	{
        //終わる時は戻す
        base.Stop();
        // Stop resets the tint to opaque white whether or not the pulse has finished.
        _chara.modelObject.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));


	}

    protected override void OnUpdate(float t)
    {

        // Five pulses per unit of t: the fractional part feeds a triangle wave |2f - 1| mapped to
        // 0.3..1. At t 0.1 green and blue drop to 0.3, and at t 0 or 0.2 they are back at 1.
        float total = t * 5.0f;
        total -= Mathf.Floor(total);
        total = Mathf.Lerp(0.3f, 1.0f, MathHelper.Abs((total * 2) - 1));

        _chara.modelObject.SetColor(new Color(1.0f, total, total, 1.0f));
    }
}

/// <summary>
/// 時計
/// </summary>
public class CharacterClockHourHandCommand : ICommand
{
    Character _chara = null;
    FieldContext _fieldContext = null;

    public CharacterClockHourHandCommand(Character chara, FieldContext fieldContext)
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
        // 1時間が30度、1分が0.5度になるように計算
        float time = _fieldContext.GetCurrentDayNightTime();
        float minute = MathHelper.Frac(time) * 60;
        // Whole hours plus whole minutes over 60 make the angle, so fractions of a minute are
        // dropped. With 3 whole hours and a minute value of 30.7, the angle is 3.5 and the
        // rotation is -105 degrees about Y.
        float angle = (int)time + ((int)minute / 60.0f);

        //角度単位で動かすので、Rotation
        _chara.Rotation = Quaternion.Euler(0, -angle * 30,0);
    }
}

}
