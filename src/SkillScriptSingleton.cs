/*
 * Holds one shared, writable static SkillScriptPlayer reference, which is null until assigned.
 */
namespace Briletro
{
	public static class SkillScriptSingleton
	{
		public static SkillScriptPlayer instance;
	}
}
