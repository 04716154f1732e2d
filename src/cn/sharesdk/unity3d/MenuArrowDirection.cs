namespace cn.sharesdk.unity3d
{
    //弹出菜单箭头方向枚举
	public enum MenuArrowDirection { 
		/// <summary>
		/// Each direction is a single bit, so directions can be combined; Any sets all four.
		/// </summary>
		Up = 1 << 0,
		Down = 1 << 1,
		Left = 1 << 2,
		Right = 1 << 3,
		// Expands as necessary
		Any = Up | Down | Left | Right,
		// Invalid value
		Unknown = int.MaxValue
	}
}
