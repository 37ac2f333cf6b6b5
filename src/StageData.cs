/// <summary>
/// Layout of one stage in WorldManager's stage data: 13 entries a stage, in this order.
/// </summary>
public class StageData {
	public enum DataOffset{
		ColorTotal = 0,
		TouchTotal,
		ClearBlockExistMax,
		ClearBlockATotal,
		ClearBlockBTotal,
		ClearBlockCTotal,
		Color0,
		Color1,
		Color2,
		Color3,
		Color4,
		Reserved,
		Layout,
		Total,
	};
}
