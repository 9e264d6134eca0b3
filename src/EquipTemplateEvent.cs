/*
 * Decodes an equipment-template event into an operation byte, a result byte, one nested template,
 * a string array of summaries and a one-byte capacity. Parameter codes are named through the
 * private ParameterCode enum, and each raw code is cast to it before the switch, so the enum's
 * values must match the sender's numbering.
 */
namespace Briletro
{
    // 装備テンプレートイベント
    // OperationCodeの値でイベント内容を検知する
    public class EquipTemplateEvent : EventPacketBase
    {
        /// <summary>
        /// Operation is fixed at 0 and the rest count up from it, so Result is 1, Template 2,
        /// Summaries 3 and TemplateCpacity 4. Reordering or inserting members changes these codes.
        /// </summary>
        private enum ParameterCode
        {
            Operation = 0,
            Result,
            Template,
            Summaries,
            TemplateCpacity,
        }

        public override EventCode GetEventCode()
        {
            return EventCode.EquipTemplate;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch ((ParameterCode)reader.ReadParameterCode())
                {   
                    case ParameterCode.Operation:
                        Operation = (EquipTemplateOperationCode)reader.ReadByte();
                        break;
                    case ParameterCode.Result:
                        Result = (EquipTemplateResult)reader.ReadByte();
                        break;
						case ParameterCode.Template:
                        Template = reader.ReadParameterPacket<EquipTemplate>();
                        break;
                    case ParameterCode.Summaries:
                        Summaries = reader.ReadStringArray();
                        break;
                    case ParameterCode.TemplateCpacity:
                        // The capacity is a single byte, so it holds 0 to 255.
                        TemplateCpacity = reader.ReadByte();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public EquipTemplateOperationCode Operation;    // イベント内容
        public EquipTemplateResult Result;              // OperationCodeにあった処理の結果
        public string[] Summaries;                      // テンプレートの概要リスト(テンプレート一覧取得リクエスト)
        public EquipTemplate Template;                  // テンプレート(テンプレート適用)
        public byte TemplateCpacity;                    // テンプレートの保持上限

    }
}
