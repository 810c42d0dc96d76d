namespace PDE
{
using System;
using System.Numerics;

/// <summary>
/// Thomas algorithm for a complex tridiagonal system, run as a backward sweep from the last row
/// followed by a forward substitution.
/// </summary>
public static class UkladTrojprzekatniowy 
{
public static int
rozw3p(int N, Complex[] A, Complex[] B, Complex[] C, Complex[] D, Complex[] f)
{
     /* Algorytm Thomasa

        Rozwiazuje uklad trojprzekatniowych rownan liniowych

        C(i) * x(i-1) + B(i) * x(i) + A(i) * x(i+1) = D(i),   i= 0..N-1

        Dane: C(0) i A(N-1) sa nieistotne dla i=0 i i=N-1 odpowiednio

     */

Complex[] a;
Complex[] b;
Complex X;
double F2;
int k;
    
               

    	// Row 0 has no x(-1) and row N-1 has no x(N), so C[0] and A[N-1] should be zero; nonzero
    	// values only trigger a warning.
    	if ( A[N-1].Magnitude != 0.0 || C[0].Magnitude != 0.0)
		Console.Error.WriteLine(
"*** Uwaga! Wartosci przekatnej A lub C poza zakresem sa niezerowe!");


	 a = new Complex[N];
         b = new Complex[N];

    /* Sprawdz, czy rownanie jednorodne (ewentualnie print warninig) */
       F2 = 0.0;
    // A zero right-hand side returns 1 and leaves f untouched, so a caller ignoring the result
    // keeps its old values.
    for ( k=0; k<N; k++ ) F2 += D[k].Magnitude * D[k].Magnitude;
    if (F2 == 0.0)
      {
	  Console.Error.WriteLine(
"*** Ostrzezenie: Rownanie jednorodne => Rozwiazanie trywialne" );
	  return (1);
      }

    a[N-1] = -C[N-1] / B[N-1];
    b[N-1] =  D[N-1] / B[N-1];

    // The sweep expresses each x(k) as a[k-1]*x(k-1) + b[k-1], eliminating the superdiagonal from
    // the bottom up.
    for ( k = N-1 ; k > 0; k-- )
      {
      X = A[k] * a[k] + B[k];
      // An exactly zero pivot throws; a near-zero pivot passes through and divides.
      if ( X == 0 ) 
 	{
         Console.Error.WriteLine("*** Dzielenie przez zero => Uklad sprzeczny");
	   throw new Exception("Uklad sprzeczny");
         }
      a[k-1] = -C[k] / X;
      b[k-1] = ( D[k] - A[k] * b[k] )  / X;
   }
  
    // Row 0 closes the recursion and gives x(0) directly; the forward loop then rebuilds every
    // x(k+1) from x(k).
    f[0] =  ( D[0] - A[0] *  b[0] ) / ( A[0] * a[0] + B[0] );
    for ( k=0 ; k < N-1  ; k++ )
      {
        f[k+1] = a[k] * f[k] + b[k];
      }
    return(0);
}
}
}
