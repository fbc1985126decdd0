namespace Care.Library {
	/// <summary>
	/// Commands of the relay server that Client tells apart in responses and pushes (RpcManager's P31 commands).
	/// </summary>
	public enum COMMAND {
		CONNECT = RpcManager.REG_CMD,
		AREA = RpcManager.AREA_CMD,
		CREATE_ROOM = RpcManager.CREATE_ROOM_CMD,
		JOIN_ROOM = RpcManager.JOIN_ROOM_CMD,
		IN_ROOM = RpcManager.IN_ROOM_CMD,
		LEAVE_ROOM = RpcManager.LEAVE_ROOM_CMD,
		BROADCAST = RpcManager.BROADCAST_CMD
	}
}
