/*
 * Holds an assembly image as raw bytes, with an integer type, a name and a version, and loads that
 * image into the current application domain when asked. The four-argument constructor sets type
 * and name through the two-argument one.
 */
using System;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Model
{
	public class Assembly
	{
		private int _type;

		private string _name;

		private string _version;

		private byte[] _data;

		public int Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		public Assembly()
		{
		}

		public Assembly(int type, string name)
		{
			Type = type;
			Name = name;
		}

		public Assembly(int type, string name, string version, byte[] data)
			: this(type, name)
		{
			Version = version;
			Data = data;
		}

		public System.Reflection.Assembly Load()
		{
			try
			{
				return AppDomain.CurrentDomain.Load(Data);
			}
			catch (System.Exception ex)
			{
				// Any load failure, including a null or malformed image, surfaces as
				// DownloadAssemblyException carrying the full inner exception text.
				throw new DownloadAssemblyException(ex.ToString(), ex);
			}
		}
	}
}
