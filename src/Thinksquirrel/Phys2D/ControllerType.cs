using System;

namespace Thinksquirrel.Phys2D
{
	/// <summary>
	/// Specifies a controller type for filtering purposes.
	/// </summary>
	[Flags]
	public enum ControllerType
	{
		/// <summary>
		/// The gravity controller type.
		/// </summary>
		GravityController        = 1 << 0,
		/// <summary>
		/// The velocity limit controller type.
		/// </summary>
		VelocityLimitController  = 1 << 1,
		/// <summary>
		/// The wind controller type.
		/// </summary>
		WindController           = 1 << 2,
		/// <summary>
		/// The buoyancy controller type.
		/// </summary>
		BuoyancyController       = 1 << 3,
	}
}
