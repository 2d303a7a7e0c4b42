namespace A
{
	public sealed class aha
	{
		private aha()
		{
			// Each instance begins with kwq holding exactly this literal text, and nothing in this
			// class changes it afterwards.
			this.kwq = "KEY_PLACEHOLDER";
		}

		/// <summary>
		/// This field is public and not readonly, so any code that reaches the instance can
		/// overwrite it. Every user of that one object sees the change, and the writes are not
		/// synchronized.
		/// </summary>
		public string kwq;

		/// <summary>
		/// This runs once, when the type initializer runs. Reading any const below never triggers
		/// it, because const values are substituted into the caller at compile time.
		/// </summary>
		private static aha instance = new aha();

		/// <summary>
		/// Like every const here, this value is copied into the calling code when that code
		/// compiles. Changing it therefore means rebuilding every assembly that reads it, not only
		/// this one.
		/// </summary>
		public const int kgz = 5381;

		/// <summary>
		/// A byte const can be assigned straight to a byte variable without a cast, and its value
		/// must stay within 0 to 255 or the declaration will not compile.
		/// </summary>
		public const byte kha = 5;

		/// <summary>
		/// khb to khg count from 1 to 6, and the next run starts again at 1, so khb equals khh. A
		/// bare int cannot show which group it came from, and a switch that mixes both groups fails
		/// to compile with a duplicate case label.
		/// </summary>
		public const int khb = 1;

		public const int khc = 2;

		public const int khd = 3;

		public const int khe = 4;

		public const int khf = 5;

		public const int khg = 6;

		public const int khh = 1;

		public const int khi = 2;

		public const int khj = 3;

		public const int khk = 4;

		public const int khl = 5;

		public const int khm = 6;

		public const int khn = 7;

		public const int kho = 8;

		public const int khp = 9;

		public const int khq = 10;

		public const int khr = 11;

		public const int khs = 12;

		public const int kht = 13;

		public const int khu = 14;

		public const int khv = 15;

		public const int khw = 16;

		public const int khx = 17;

		public const int khy = 18;

		public const int khz = 19;

		public const int kia = 20;

		public const int kib = 21;

		public const int kic = 22;

		public const int kid = 23;

		public const int kie = 24;

		public const int kif = 25;

		public const int kig = 26;

		public const int kih = 27;

		/// <summary>
		/// The numbering skips 28 here, since kih is 27. It also skips 34 between kim and kin, so
		/// stepping through 1 to 43 reaches values that have no named constant.
		/// </summary>
		public const int kii = 29;

		public const int kij = 30;

		public const int kik = 31;

		public const int kil = 32;

		public const int kim = 33;

		public const int kin = 35;

		public const int kio = 36;

		public const int kip = 37;

		public const int kiq = 38;

		public const int kir = 39;

		public const int kis = 40;

		public const int kit = 41;

		public const int kiu = 42;

		public const int kiv = 43;

		/// <summary>
		/// kiw and kix, at 50 and 60, break the step of one that the run used up to 43.
		/// </summary>
		public const int kiw = 50;

		public const int kix = 60;

		public const int kiy = 1;

		public const int kiz = 2;

		public const int kja = 3;

		public const int kjb = 1;

		public const int kjc = 5;

		public const int kjd = 1;

		public const int kje = 11;

		/// <summary>
		/// kjf holds 31, the same value as kjp further down. The runs from kjd to kjq interleave
		/// small and large values, so sorting them by value does not follow their declaration
		/// order.
		/// </summary>
		public const int kjf = 31;

		public const int kjg = 32;

		public const int kjh = 33;

		public const int kji = 2;

		public const int kjj = 3;

		public const int kjk = 4;

		public const int kjl = 5;

		public const int kjm = 12;

		public const int kjn = 13;

		public const int kjo = 21;

		public const int kjp = 31;

		public const int kjq = 101;

		public const int kjr = 111;

		public const int kjs = 121;

		public const int kjt = 1;

		public const int kju = 2;

		public const int kjv = 3;

		public const int kjw = 4;

		public const int kjx = 5;

		public const int kjy = 6;

		public const int kjz = 7;

		public const int kka = 8;

		public const int kkb = 11;

		public const int kkc = 1;

		public const int kkd = 2;

		public const int kke = 3;

		public const int kkf = 4;

		public const int kkg = 1;

		public const int kkh = 2;

		public const int kki = 3;

		public const int kkj = 4;

		public const int kkk = 11;

		public const int kkl = 12;

		public const int kkm = 13;

		public const int kkn = 14;

		public const int kko = 10;

		public const int kkp = 20;

		public const int kkq = 30;

		public const int kkr = 40;

		public const int kks = 50;

		public const int kkt = 60;

		public const int kku = 70;

		/// <summary>
		/// kko to kku step by ten from 10 to 70, but kkv jumps to 90 without an 80.
		/// </summary>
		public const int kkv = 90;

		public const int kkw = 100;

		public const int kkx = 110;

		public const int kky = 120;

		public const int kkz = 1;

		public const int kla = 2;

		public const int klb = 3;

		public const int klc = 11;

		public const int kld = 12;

		public const int kle = 13;

		public const int klf = 14;

		public const int klg = 15;

		public const int klh = 16;

		public const int kli = 17;

		public const int klj = 18;

		public const int klk = 19;

		public const int kll = 20;

		public const int klm = 51;

		public const int kln = 61;

		public const int klo = 71;

		public const int klp = 81;

		public const int klq = 101;

		public const int klr = 102;

		public const int kls = 103;

		public const int klt = 104;

		public const byte klu = 1;

		public const byte klv = 2;

		public const int klw = 1;

		public const int klx = 2;

		public const int kly = 1;

		public const int klz = 2;

		public const int kma = 3;

		public const int kmb = 4;

		public const int kmc = 5;

		public const int kmd = 6;

		public const int kme = 7;

		public const int kmf = 8;

		public const int kmg = 11;

		/// <summary>
		/// This run starts at 0, unlike most of the others. As a result, an int that was never
		/// assigned, or default(int), compares equal to kmh.
		/// </summary>
		public const int kmh = 0;

		public const int kmi = 1;

		public const int kmj = 21;

		public const int kmk = 51;

		public const int kml = 52;

		public const int kmm = 101;

		public const int kmn = 201;

		public const int kmo = 202;

		public const int kmp = 203;

		public const int kmq = 204;

		public const int kmr = 205;

		public const int kms = 301;

		public const int kmt = 302;

		public const int kmu = 401;

		public const int kmv = 402;

		public const int kmw = 403;

		public const int kmx = 501;

		public const int kmy = 511;

		public const int kmz = 601;

		public const int kna = 602;

		public const int knb = 603;

		public const int knc = 701;

		public const int knd = 801;

		public const int kne = 1;

		public const int knf = 2;

		public const int kng = 3;

		public const int knh = 4;

		/// <summary>
		/// The value 0.2f cannot be stored exactly in binary floating point, so a computed float
		/// may differ from knk in its last bits and should be compared with a tolerance. By
		/// contrast, 1f and 2f are exact.
		/// </summary>
		public const float kni = 1f;

		public const float knj = 2f;

		public const float knk = 0.2f;

		public const int knl = 1;

		public const int knm = 2;

		public const int knn = 3;

		public const int kno = 4;

		public const int knp = 5;

		public const int knq = 6;

		public const int knr = 7;

		public const int kns = 10;

		public const int knt = 11;

		/// <summary>
		/// knu and knv are both the short value 1. A short const fits a short variable without a
		/// cast as long as it stays within -32768 to 32767.
		/// </summary>
		public const short knu = 1;

		public const short knv = 1;

		public const short knw = 2;

		public const short knx = 3;

		public const int kny = 1;

		public const int knz = 2;

		public const int koa = 3;

		public const int kob = 4;

		public const int koc = 5;

		public const byte kod = 1;

		public const byte koe = 2;

		public const byte kof = 3;

		public const byte kog = 4;

		public const byte koh = 1;

		public const byte koi = 2;

		public const byte koj = 3;

		public const int kok = 1156;

		public const int kol = 1160;

		public const int kom = 1231;

		public const int kon = 2001;

		public const int koo = 2002;

		public const int kop = 2003;

		public const int koq = 2004;

		public const int kor = 2012;

		public const int kos = 2014;

		public const int kot = 0;

		public const int kou = 10;

		public const int kov = 20;

		public const int kow = 30;

		public const int kox = 40;

		public const int koy = 41;

		public const int koz = 50;

		public const int kpa = 60;

		public const int kpb = 70;

		public const int kpc = 80;

		public const int kpd = 10;

		public const int kpe = 20;

		public const int kpf = 30;

		public const int kpg = 100;

		public const int kph = 200;

		public const int kpi = 1;

		public const int kpj = 2;

		public const int kpk = 1;

		public const int kpl = 2;

		public const int kpm = 3;

		public const int kpn = 4;

		public const int kpo = 5;

		public const int kpp = 11;

		public const int kpq = 0;

		public const int kpr = 10;

		public const int kps = 20;

		public const int kpt = 21;

		public const int kpu = 30;

		public const int kpv = 40;

		public const int kpw = 41;

		public const int kpx = 50;

		public const int kpy = 70;

		public const int kpz = 90;

		public const int kqa = 130;

		public const int kqb = 200;

		public const byte kqc = 1;

		public const byte kqd = 2;

		public const byte kqe = 3;

		public const byte kqf = 4;

		public const int kqg = 10;

		public const int kqh = 30;

		public const int kqi = 70;

		/// <summary>
		/// kqj (50) comes after kqi (70), so this run is not in ascending order.
		/// </summary>
		public const int kqj = 50;

		public const int kqk = 10;

		public const int kql = 11;

		public const int kqm = 1;

		public const int kqn = 2;

		/// <summary>
		/// The values from kqo to krd start at 1000001. They fit easily in an int and are larger
		/// than any other numeric constant here, the next largest being 2014.
		/// </summary>
		public const int kqo = 1000001;

		public const int kqp = 1000010;

		public const int kqq = 1000011;

		public const int kqr = 1000012;

		public const int kqs = 1000021;

		public const int kqt = 1000022;

		public const int kqu = 1000023;

		public const int kqv = 1000024;

		public const int kqw = 1000025;

		public const int kqx = 1000031;

		public const int kqy = 1000032;

		public const int kqz = 1000033;

		public const int kra = 1000034;

		public const int krb = 1000041;

		public const int krc = 1000042;

		public const int krd = 1000051;

		public const int kre = 0;

		public const int krf = 1;

		public const int krg = 2;

		public const int krh = 3;

		public const int kri = 4;

		public const int krj = 1;

		public const int krk = 2;

		public const int krl = 3;

		public const int krm = 4;

		public const int krn = 5;

		public const int kro = 6;

		public const int krp = 7;

		public const int krq = 0;

		public const int krr = 1;

		public const int krs = 2;

		public const int krt = 1;

		public const int kru = 1;

		public const int krv = 2;

		public const int krw = 1;

		public const int krx = 2;

		public const int kry = 3;

		public const int krz = 1;

		public const int ksa = 2;

		public const int ksb = 3;

		public const int ksc = 1;

		public const int ksd = 2;

		public const int kse = 3;

		public const int ksf = 4;

		public const int ksg = 1;

		public const int ksh = 2;

		public const int ksi = 1;

		public const int ksj = 2;

		public const int ksk = 3;

		public const int ksl = 104;

		public const int ksm = 105;

		/// <summary>
		/// These short constants start at 0 and then jump from 3 to 21.
		/// </summary>
		public const short ksn = 0;

		public const short kso = 1;

		public const short ksp = 2;

		public const short ksq = 3;

		public const short ksr = 21;

		public const int kss = 0;

		public const int kst = 1;

		public const int ksu = 2;

		public const int ksv = 3;

		public const int ksw = 4;

		public const int ksx = 5;

		public const int ksy = 6;

		public const int ksz = 7;

		public const int kta = 8;

		public const int ktb = 9;

		public const int ktc = 10;

		public const int ktd = 11;

		public const int kte = 12;

		public const int ktf = 13;

		public const int ktg = 1;

		public const int kth = 2;

		public const int kti = 3;

		public const int ktj = 4;

		public const int ktk = 5;

		public const int ktl = 6;

		public const int ktm = 0;

		public const int ktn = 1;

		public const int kto = 2;

		public const int ktp = 3;

		public const int ktq = 4;

		public const int ktr = 5;

		public const int kts = 6;

		public const int ktt = 7;

		public const int ktu = 8;

		public const int ktv = 1;

		public const int ktw = 2;

		public const int ktx = 11;

		/// <summary>
		/// ktx and kty are declared next to each other with the same value, 11, so the two are
		/// indistinguishable at runtime.
		/// </summary>
		public const int kty = 11;

		public const int ktz = 12;

		public const int kua = 21;

		public const int kub = 22;

		public const int kuc = 31;

		public const int kud = 32;

		public const int kue = 41;

		public const int kuf = 42;

		public const int kug = 51;

		public const int kuh = 61;

		public const int kui = 71;

		public const int kuj = 81;

		public const int kuk = 91;

		public const int kul = 92;

		public const int kum = 93;

		public const int kun = 101;

		public const int kuo = 102;

		public const int kup = 0;

		public const int kuq = 1;

		public const int kur = 1;

		public const int kus = 2;

		public const int kut = 3;

		public const int kuu = 4;

		public const int kuv = 11;

		public const int kuw = 12;

		public const int kux = 13;

		/// <summary>
		/// kuy is the only negative constant. It cannot be held in a byte, short-free unsigned type
		/// or ushort without an explicit unchecked conversion, which turns -1 into the type's
		/// maximum value.
		/// </summary>
		public const int kuy = -1;

		public const int kuz = 101;

		public const byte kva = 0;

		public const byte kvb = 1;

		public const byte kvc = 2;

		public const byte kvd = 0;

		public const byte kve = 1;

		public const byte kvf = 2;

		/// <summary>
		/// These are string consts, and C# == on strings compares content ordinally and
		/// case-sensitively, so text that differs only in case will not match.
		/// </summary>
		public const string kvg = "SERR_NEW_PVP_SNAPSHOT_STEP_CHANGED";

		public const string kvh = "SERR_NEW_PVP_FINISHING_LEAGUE";

		public const int kvi = 1;

		public const int kvj = 2;

		public const int kvk = 1;

		public const int kvl = 2;

		public const int kvm = 3;

		public const int kvn = 4;

		public const int kvo = 5;

		public const int kvp = 1;

		public const int kvq = 0;

		public const int kvr = 0;

		public const int kvs = 1;

		public const int kvt = 1;

		public const int kvu = 2;

		public const int kvv = 11;

		public const int kvw = 0;

		public const int kvx = 1;

		public const int kvy = 0;

		public const int kvz = 1;

		/// <summary>
		/// kwa and kwb hold the same value, 500.
		/// </summary>
		public const int kwa = 500;

		public const int kwb = 500;

		public const int kwc = 32;

		public const int kwd = 1;

		public const int kwe = 2;

		public const int kwf = 3;

		public const int kwg = 4;

		public const int kwh = 5;

		public const int kwi = 6;

		public const int kwj = 1;

		public const int kwk = 2;

		public const int kwl = 3;

		/// <summary>
		/// This is a .NET custom date and time format: a four-digit year, month, day, a 24-hour
		/// hour, then minutes and seconds. It produces 19 characters with no fractional seconds or
		/// offset. Here MM is the month and mm is minutes. The colon is the culture's time
		/// separator, so InvariantCulture is needed to get a literal colon on every machine.
		/// </summary>
		public const string kwm = "yyyy-MM-dd HH:mm:ss";

		public const int kwn = 12;

		/// <summary>
		/// kwo (4) and kwn (12) are separate constants. Nothing in this class relates one to the
		/// other.
		/// </summary>
		public const int kwo = 4;
	}
}
