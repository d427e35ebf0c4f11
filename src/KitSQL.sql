-- KitSQL: the supplementary entries of each dispatch that the program counts and deletes.
CREATE TABLE CPL (
    icpl varchar(16),  -- provisional dispatch number, such as 14073IC04123456@
    ccpl varchar(50),  -- entry code, such as DJAI-DESC-MERC-... or SIMI-...
    nart int           -- item number
);
