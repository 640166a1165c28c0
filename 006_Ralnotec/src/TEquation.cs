namespace Ralnotec {
}
