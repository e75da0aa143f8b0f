namespace NSDuctTape {
	using System;
	using System.ComponentModel;
	/// <summary>
	/// Each member is its own bit, so values combine with | and are tested with &amp;. The next
	/// free bit is 0x200.
	/// </summary>
	[Flags]
	internal enum ClassFlags {
		Class = 0x1,
		MetaClass = 0x2,
		Initialized = 0x4,
		Posing = 0x8,
		Mapped = 0x10,
		FlushCache = 0x20,
		GrowCache = 0x40,
		NeedBind = 0x80,
		MethodArray = 0x100
	}

	public interface INotifyPropertyChanging : INotifyPropertyChanged {
		event PropertyChangingEventHandler PropertyChanging;
	}

	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

	/// <summary>
	/// Structs default to sequential layout, so reordering these fields changes their order in
	/// memory.
	/// </summary>
	public struct ObjectiveCMethodInfo {
		/// <summary>
		/// "name" field
		/// </summary>
		public IntPtr name;

		/// <summary>
		/// "types" field
		/// </summary>
		public IntPtr types;

		/// <summary>
		/// "imp" field
		/// </summary>
		public IntPtr implementation;
	}

	/// <summary>
	/// Тип объекта Objective-C, становящегося классом.
	/// </summary>
	public enum ClassKind {
		/// <summary>
		/// Объект Objective-C - класс.
		/// </summary>
		Class,
		/// <summary>
		/// Объект Objective-C - метакласс.
		/// </summary>
		MetaClass
	}
}
