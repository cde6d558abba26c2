/*
 * Protobuf message for one building sent by the server; the ProtoMember numbers are the wire tags
 * and must stay stable.
 */
using ProtoBuf;

namespace rpc
{
    /// <summary>
    /// 服务器下发的建筑信息
    /// </summary>
    [ProtoContract]
    public class FacilityInfo
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int state;       // game_def.FacilityState 的位组合
        [ProtoMember(3)]
        public bool needAsk;    // 是否可以求助
        [ProtoMember(4)]
        public int remain;      // 剩余时间
        [ProtoMember(5)]
        public int startTime;
        [ProtoMember(6)]
        public int totalTime;
    }
}
