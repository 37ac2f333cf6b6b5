/*
 * Holds a list of Status records plus two flags, status and eof, that nothing here sets; each
 * Status is a plain row of an id, an active value, ten integer states and five strings.
 */
namespace Cross {
	public class AdTable {
		public Status[] list;
		public bool status = false;
		public bool eof = false;
		public AdTable() { }
		/// <summary>
		/// Stores the given array as list; called with no arguments, list becomes an empty array,
		/// not null.
		/// </summary>
		public AdTable(params Status[] status) {
			this.list = status;
		}
		public class Status {
			public int id;
			/***int*/
			public int active;
			/***int*/
			public int state01;
			/***int*/
			public int state02;
			/***int*/
			public int state03;
			/***int*/
			public int state04;
			/***int*/
			public int state05;
			/***int*/
			public int state06;
			/***int*/
			public int state07;
			/***int*/
			public int state08;
			/***int*/
			public int state09;
			/***int*/
			public int state10;
			/***text*/
			public string string01;
			/***text*/
			public string string02;
			/***text*/
			public string string03;
			/***text*/
			public string string04;
			/***text*/
			public string string05;
			public Status() { }
			/// <summary>
			/// Sets only state01 through state05, so state06 to state10 keep their default of 0;
			/// the strings are taken as passed, null included.
			/// </summary>
			public	Status(
					int	id, 
					int	active, 
					int	state01, 
					int	state02, 
					int	state03, 
					int	state04, 
					int	state05, 
					string string01, 
					string string02, 
					string string03, 
					string string04, 
					string string05 
					) {
				this.id 	= id;
				this.active = active;
				this.state01 = state01;
				this.state02 = state02;
				this.state03 = state03;
				this.state04 = state04;
				this.state05 = state05;
				this.string01 = string01;
				this.string02 = string02;
				this.string03 = string03;
				this.string04 = string04;
				this.string05 = string05;
			}
		}
	}
}
