namespace ImageCD {
	//BoxにおいてViewに影響する内容を見せる
	public enum ViewFilter { None,Pale,Test2, Normal = None, Null = None, Non = None, none = None, Helf = Pale }
}
