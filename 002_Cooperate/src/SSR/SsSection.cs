/*
 * Base for sections. DataSet stores references to the shared data, state and unit, so sections
 * wired from one core see the same objects. D, L and U return those same references.
 */
namespace Cooperate.SSR {
	internal class SsSection {
		protected SsData Dat { get; private set; }
		protected SsLocal Lcl { get; private set; }
		protected SsUnit Uni { get; private set; }

		internal void DataSet(SsSection C) {
			DataSet(C.Dat, C.Lcl, C.Uni);
		}
		internal void DataSet(SsData d, SsLocal l, SsUnit u) {
			var dd = d;
			var ll = l;
			var uu = u;
			Dat = dd;
			Lcl = ll;
			Uni = uu;
		}

		internal virtual void Prepare() { }

		protected SsData D => this.Dat;
		protected SsLocal L => this.Lcl;
		protected SsUnit U => this.Uni;
	}
}
