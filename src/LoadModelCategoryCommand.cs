/*
 * Loads a single model file by path and installs it as the character's gimmick model. The category
 * only decides the folder prefix of the path. Update loads the file across frames, then
 * instantiates it, wraps it in a ModelObject, and sets the character's motion path.
 */
using UnityEngine;

namespace Briletro
{
	public class LoadModelCategoryCommand : ICommand
	{
		private Character _chara;

		private string[] _filenames;
		private IResource[] _resources;
		private int _resourceCount;
		private string _modelPath;
		private ModelCategory _modelCategory;

		private int _step;

		public LoadModelCategoryCommand(Character chara, string modelPath, ModelCategory modelCategory)
		{
			_chara = chara;
			_modelPath = modelPath;
			_modelCategory = modelCategory;
		}
		
		// 初期化
		public override void Start()
		{
			base.Start();

			string path;
			// For example, modelPath "door" becomes "models/gimmick/door" for Gimmick,
			// "effects/door" for Effect, and stays "door" for any other category.
			switch (_modelCategory) {
				case ModelCategory.Gimmick:
					path = "models/gimmick/" + _modelPath;
					break;
				case ModelCategory.Effect:
					path = "effects/" + _modelPath;
					break;
				default:
					path = _modelPath;
					break;
			}

			_filenames = new string[1];
			_resources = new IResource[_filenames.Length];
			_filenames[0] = path;

			_step++;
		}

		// 停止
		public override void Stop() {
			base.Stop();
			
			// A load aborted in step 1 frees its one resource. After the model is built in step 2,
			// it is kept.
			if (_step == 1) {
				foreach (IResource res in _resources) {
					ResourceManager.UnloadImmidiate(res);
				}
			}
		}

		// 更新
		public override void Update()
		{
			if (_step == 0) {
				Stop();
				return;
			}
			if (_step == 1) {
				while (_resourceCount < _filenames.Length) {
					if (_filenames[_resourceCount] != null) {
						if (_resources[_resourceCount] == null) {
							_resources[_resourceCount] = ResourceManager.Load(_filenames[_resourceCount]);
						}
						if (!_resources[_resourceCount].IsReady()) {
							return;
						}
					}
					_resourceCount++;
					
					if (Character.IsNullOrDestroy(_chara)) {
						Stop();
						return;
					}
				}
				
				_step++;
			}
			if (_step == 2) {
				// The one loaded resource serves as the mesh. The instance is made a gimmick,
				// registered as the Top body part, and parented with worldPositionStays false, so
				// its local transform is kept under the character.
				ModelResource resource = new ModelResource(_resources[0], null);
				
				GameObject targetGo = GameObject.Instantiate(resource.GetMesh()) as GameObject;
				ModelObject modelObject = targetGo.AddComponent<ModelObject>();
				modelObject.CreateGimmick();
				modelObject.SetBodyPartsResource(BodyPartsType.Top, resource);
				modelObject.transform.SetParent(_chara.selfTransform, false);
				
				_chara.InitGimmickModel(modelObject);
				// The gimmick prefix is used for every category. For example, "door" gives
				// "animations/gimmick/door/".
				_chara.motionPath = "animations/gimmick/" + _modelPath + "/";
				
				Stop();
			}
		}
	}
}
