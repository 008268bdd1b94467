/*
 * Declares seven step values, 0 through 6, the type of PayloadData.Kind.
 */
namespace App.Callbacks;

internal enum StepKind
{
	Step0 = 0,
	Step1 = 1,
	Step2 = 2,
	Step3 = 3,
	Step4 = 4,
	Step5 = 5,
	Step6 = 6
}
