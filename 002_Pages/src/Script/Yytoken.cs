/*
 * Wraps an integer token code and converts implicitly to and from int.
 */
namespace Script
{
	class Yytoken
	{
		public Yytoken(){}

		public Yytoken(int t){
			Token = t;
		}
		
		public int Token {get;private set;}
		public static implicit operator Yytoken(int t){
			return new Yytoken(t);
		}
		public static implicit operator int(Yytoken y){
			return y.Token;
		}
	}
}
