// 渠道, 由安卓端以整数传入 AdManager.GetChannel
public enum ChannelType
{
	ChannelType_Nothing,
	ChannelType_Mi,
	ChannelType_Oppo,
	ChannelType_Vivo
}
