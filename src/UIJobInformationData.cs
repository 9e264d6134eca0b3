/*
 * Holds an index, a job id and level, a skill and a learning level.
 */
namespace Briletro
{
  public class UIJobInformationData
  {
    public int allIndex;
    public int jobId;
    public int jobLevel;
    public SkillData skillData;
    public int learningLevel;

    public UIJobInformationData()
    {
      
    }
  }
}
