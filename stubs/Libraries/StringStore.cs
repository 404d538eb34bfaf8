// Stand-in for the hidden string store (ByU4gPI9Pm9XNKubhI.vnVCaZQM9lPwRl20fM,
// NQ3pbBgSx7BaQ4pd5L.VCI6eprBXtwIrV0tXq and Teksty). It decodes nothing: every id gives a marker,
// "S" followed by the id.
namespace ByU4gPI9Pm9XNKubhI
{
	public static class vnVCaZQM9lPwRl20fM
	{
		public static string kbv0HsOwbY(int id)
		{
			return "S" + id;
		}

		public static void b0X0aVPH8Y()
		{
		}
	}
}

namespace NQ3pbBgSx7BaQ4pd5L
{
	public static class VCI6eprBXtwIrV0tXq
	{
		public static void l83NVv0z8TkCP()
		{
		}
	}
}

public static class Teksty
{
	public static string Pobierz(int id)
	{
		return ByU4gPI9Pm9XNKubhI.vnVCaZQM9lPwRl20fM.kbv0HsOwbY(id);
	}
}
