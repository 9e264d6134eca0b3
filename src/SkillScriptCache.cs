// Stands in for the missing SkillScriptCache: loads each skill's Lua script once (by file name) for the battle and keeps it until the battle ends.
using System.Collections.Generic;

namespace Briletro
{
	public class SkillScriptCache
	{
		private Dictionary<string, SkillScriptResource> _scripts = new Dictionary<string, SkillScriptResource>();

		// 読み込みを始める (読み込み済みならそれを返す)。false は読み込みに失敗したもの
		public bool LoadScript(string fileName, out SkillScriptResource script)
		{
			if (!_scripts.TryGetValue(fileName, out script))
			{
				var res = new SkillScriptResource();
				_scripts.Add(fileName, res);
				res.resource = ResourceManager.Load("skill/" + fileName, res.OnLoad);
				script = res;
			}
			return script.state != SkillScriptResource.StateId.Failed;
		}

		public void Destroy()
		{
			foreach (var script in _scripts.Values)
			{
				script.Destroy();
			}
			_scripts.Clear();
		}
	}
}
