public class Bebras : Meska {}
