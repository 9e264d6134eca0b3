/*
 * Shows a character's height and weight as text in a fixed 208x80 panel. CreateObjects must run
 * first, because it builds the background and the four labels. SetMessage must be given before any
 * Compute, because Compute reads its format strings from the message. SetBodyShape stores gender,
 * age, weight and height inputs, each in -100..100, and recomputes. Compute blends the gender's
 * tables across age bands, then across size columns, rounds to one decimal and writes the value
 * labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Briletro
{

//------------------------------------------------------------------------------
// Legacy.UI.CharacterCreateBodyShape
//------------------------------------------------------------------------------
public class LegacyUICharacterCreateBodyShape : LegacyUIView
{

	public NinePatchRawImage background;

	/// <summary>
	/// Last inputs received; the two-argument SetBodyShape reuses gender and age from here.
	/// </summary>
	private GenderType gender;
	private int age;
	private int weight;
	private int height;

	private Message message;

	/// <summary>
	/// Indexed by TextType; Max gives the length of 4.
	/// </summary>
	private CustomText[] texts = new CustomText[(int)TextType.Max];
	/// <summary>
	/// Reused buffers, cleared on every SetContent call; Compute's local heightStr and weightStr
	/// shadow these fields.
	/// </summary>
	private FixedString heightStr = new FixedString(64);
	private FixedString weightStr = new FixedString(64);

	/// <summary>
	/// Age-blended Small, Medium and Large values for the current gender, filled by Compute; the
	/// length of 3 matches the table columns.
	/// </summary>
	private float[] heightList = new float[3];
	private float[] weightList = new float[3];

//------------------------------------------------------------------------------

	public void CreateObjects(LegacyUICreator uiCreator)
	{
		// Titles sit 26 units in from the left edge and values 26 in from the right, on rows at y
		// +15 and -15.
		Vector2 size = new Vector2(208, 80);

		SetAnchor(RectTransformAnchor.Center);
		SetSize(size);

		background = uiCreator.CreateNinePatchRawImage();
		background.rectTransform.SetAnchor(RectTransformAnchor.Center);
		background.rectTransform.sizeDelta = new Vector2(208, 80);
		background.rectTransform.SetParent(GetRectTransform(), false);

		Color32 mainColor = new Color32(218, 218, 218, 255);

		for (int i = 0; i < texts.Length; i++)
		{
			texts[i] = uiCreator.CreateText();
			texts[i].rectTransform.SetParent(GetRectTransform(), false);
			texts[i].SetFontSize(22);
			texts[i].color = mainColor;
		}

		texts[(int)TextType.HeightTitle].rectTransform.SetAnchor(RectTransformAnchor.Left);
		texts[(int)TextType.HeightTitle].alignment = TextAnchor.MiddleLeft;
		texts[(int)TextType.HeightTitle].rectTransform.anchoredPosition = new Vector2(26, 15);
		texts[(int)TextType.WeightTitle].rectTransform.SetAnchor(RectTransformAnchor.Left);
		texts[(int)TextType.WeightTitle].alignment = TextAnchor.MiddleLeft;
		texts[(int)TextType.WeightTitle].rectTransform.anchoredPosition = new Vector2(26, -15);

		texts[(int)TextType.HeightValue].rectTransform.SetAnchor(RectTransformAnchor.Right);
		texts[(int)TextType.HeightValue].alignment = TextAnchor.MiddleRight;
		texts[(int)TextType.HeightValue].rectTransform.anchoredPosition = new Vector2(-26, 15);
		texts[(int)TextType.WeightValue].rectTransform.SetAnchor(RectTransformAnchor.Right);
		texts[(int)TextType.WeightValue].alignment = TextAnchor.MiddleRight;
		texts[(int)TextType.WeightValue].rectTransform.anchoredPosition = new Vector2(-26, -15);
	}

	public void SetMessage(Message message)
	{
		this.message = message;
	}
	
	public void SetTitle(string _height, string _weight)
	{
		texts[(int)TextType.HeightTitle].text = _height;
		texts[(int)TextType.WeightTitle].text = _weight;
	}
	
	public void SetContent(string _height, string _weight)
	{
		heightStr.Clear();
		heightStr.Append(_height);
		heightStr.Draw(texts[(int)TextType.HeightValue]);

		weightStr.Clear();
		weightStr.Append(_weight);
		weightStr.Draw(texts[(int)TextType.WeightValue]);
	}

// Float版(整数に丸める)

	public void SetContent(float _height, float _weight)
	{
		string height = MathHelper.RoundToInt(_height).ToString();
		string weight = MathHelper.RoundToInt(_weight).ToString();

		SetContent(height, weight);
	}

	public void SetBodyShape(GenderType _gender, int _age, int _weight, int _height)
	{
		gender = _gender;
		age = _age;
		weight = _weight;
		height = _height;

		Compute();
	}

	/// <summary>
	/// Keeps the stored gender and age, which are still their default values if the four-argument
	/// overload has never run.
	/// </summary>
	public void SetBodyShape(int _weight, int _height)
	{
		SetBodyShape(gender, age, _weight, _height);
	}
	
	
	public void Compute()
	{
		// Every gender other than Male uses the female tables.
		if (gender == GenderType.Male)
		{
			Compute(MaleHeight, MaleWeight);
		}
		else
		{
			Compute(FemaleHeight, FemaleWeight);
		}
	}

	/// <summary>
	/// Two-stage interpolation. Example: Male, age 50, height -40, weight 0. Age is above 0, so
	/// Middle {152,175,195} is blended toward Adult {158,182,203} at 0.5, giving {155,178.5,199}.
	/// Height is negative, so Medium 178.5 is blended toward Small 155 at 0.4, giving 169.1 cm.
	/// Weight 0 gives rate 0, so it stays at the blended Medium value of 69 kg.
	/// </summary>
	private void Compute(
		float[][] heightTables, float[][] weightTables)
	{
		// 外からもらってくる値がすでに-100 ～ 100で正規化されているので、100で割る
		float ageRate = MathHelper.Abs(age) / 100f;
        
		// The sign of each input picks the direction and its magnitude is the blend rate, so 100
		// reaches Large, -100 reaches Small and 0 stays at Medium.
		float heightRate = MathHelper.Abs(height) / 100f;
		float weightRate = MathHelper.Abs(weight) / 100f;

		float[] heightTableA, heightTableB, weightTableA, weightTableB;

		// Age 0 takes the Young branch, but with a rate of 0 the result is exactly the Middle row.
		if (age > 0)
		{
			heightTableA = heightTables[(int)AgeTableType.Middle];
			heightTableB = heightTables[(int)AgeTableType.Adult];

			weightTableA = weightTables[(int)AgeTableType.Middle];
			weightTableB = weightTables[(int)AgeTableType.Adult];
		}
		else
		{
			heightTableA = heightTables[(int)AgeTableType.Middle];
			heightTableB = heightTables[(int)AgeTableType.Young];

			weightTableA = weightTables[(int)AgeTableType.Middle];
			weightTableB = weightTables[(int)AgeTableType.Young];
		}
		
		for (int i = 0; i < heightList.Length; i++)
		{
			heightList[i] = MathHelper.Lerp(heightTableA[i], heightTableB[i], ageRate);
			weightList[i] = MathHelper.Lerp(weightTableA[i], weightTableB[i], ageRate);
		}

		float totalHeight; // cm
		if (height > 0)
		{
			totalHeight = MathHelper.Lerp(
				heightList[(int)SizeTableType.Medium],
				heightList[(int)SizeTableType.Large], heightRate);
		}
		else
		{
			totalHeight = MathHelper.Lerp(
				heightList[(int)SizeTableType.Medium],
				heightList[(int)SizeTableType.Small], heightRate);
		}

		float totalWeight; // Kg
		if (weight > 0)
		{
			totalWeight = MathHelper.Lerp(
				weightList[(int)SizeTableType.Medium],
				weightList[(int)SizeTableType.Large], weightRate);
		}
		else
		{
			totalWeight = MathHelper.Lerp(
				weightList[(int)SizeTableType.Medium],
				weightList[(int)SizeTableType.Small], weightRate);
		}

		// 小数第一位に丸める
		totalHeight = MathHelper.Round(totalHeight * 10) / 10;
		totalWeight = MathHelper.Round(totalWeight * 10) / 10;

		// The template gets the integer part and the tenths digit as separate strings; 169.1 gives
		// "169" and 1691 % 10 = "1".
		string heightStr = TextUtil.Replace(
			message.GetMessage(63), ((int)totalHeight).ToString(),
			((int)Math.Round(totalHeight * 10d) % 10).ToString());

		string weightStr = TextUtil.Replace(
			message.GetMessage(64), ((int)totalWeight).ToString(),
			((int)Math.Round(totalWeight * 10d) % 10).ToString());

		SetContent(heightStr, weightStr);
	}

	/// <summary>
	/// Rows are indexed by AgeTableType (Young, Middle, Adult) and columns by SizeTableType (Small,
	/// Medium, Large). Heights are in cm and weights in kg, as the Compute comments state.
	/// </summary>
	private static readonly float[][] FemaleHeight = new[]
	{
		new[] { 110f, 127f, 140f },
		new[] { 141f, 160f, 176f },
		new[] { 153f, 166f, 183f },
	};

	private static readonly float[][] MaleHeight = new[]
	{
		new[] { 118f, 139f, 157f },
		new[] { 152f, 175f, 195f },
		new[] { 158f, 182f, 203f },
	};

	private static readonly float[][] FemaleWeight = new[]
	{
		new[] { 18f, 26.5f, 34f },
		new[] { 40f, 55f, 65f },
		new[] { 45f, 60f, 75f },
	};

	private static readonly float[][] MaleWeight = new[]
	{
		new[] { 22f, 34f, 50f },
		new[] { 50f, 65f, 85f },
		new[] { 60f, 73f, 100f },
	};
	
	/// <summary>
	/// Max equals the row count and is never used as an index.
	/// </summary>
	private enum AgeTableType
	{
		Young,
		Middle,
		Adult,
		Max,
	}

	private enum SizeTableType
	{
		Small,
		Medium,
		Large,
		Max,
	}

	private enum TextType
	{
		HeightTitle,
		WeightTitle,
		HeightValue,
		WeightValue,
		Max,
	}


}

}
